/*
 * Runs the start menu. Start caches the two style toggles and the confirm button by child path,
 * and the toggle handlers depend on those cached fields. ClickStart and ClickBack play the
 * GameStart animation forward or backward, and the toggles keep at most one style selected.
 * ClickConfirm stores the chosen style, sets the skill stone plan and asks PlayerInfoHolder to
 * enter the start scene.
 */
using UnityEngine;
using UnityEngine.UI;
using static TinyLightEnum;
using static ConfirmAndMessage;


public class GameStartFunction : MonoBehaviour
{
    Toggle phyToggle;
    Toggle magToggle;
    GameObject confirm;
    void Start()
    {
        this.phyToggle = gameObject.transform.Find("ButtonLayer2/PhyToggle").gameObject.GetComponent<Toggle>();
        this.magToggle = gameObject.transform.Find("ButtonLayer2/MagToggle").gameObject.GetComponent<Toggle>();
        this.confirm = gameObject.transform.Find("ButtonLayer2/Confirm").gameObject;
    }
    /// <summary>
    /// 绑定到开始游戏按钮
    /// </summary>
    public void ClickStart()
    {
        Animation animation = this.gameObject.GetComponent<Animation>();
        //从起点向终点，自动执行动画使菜单显示
        animation["GameStart"].time = 0;
        animation["GameStart"].speed = 1f;
        animation.Play("GameStart");
    }
    /// <summary>
    /// 绑定到返回按钮
    /// </summary>
    public void ClickBack()
    {
        Animation animation = this.gameObject.GetComponent<Animation>();
        //从终点向起点执行逆动画,原本播放时间从0到length，现在length到0，速度变为-1
        animation["GameStart"].time = animation["GameStart"].length;
        animation["GameStart"].speed = -1f;
        animation.Play("GameStart");
    }
    /// <summary>
    /// 绑定物理按钮的onValueChanged(Boolean)事件
    /// </summary>
    public void ClickPhy()
    {
        if (this.phyToggle.isOn)
        {
            // Turning the other toggle off fires its onValueChanged, so ClickMag runs with mag off
            // and phy on and leaves the confirm button shown. Confirm is hidden only when neither
            // toggle is on.
            this.magToggle.isOn = false;
            this.confirm.SetActive(true);
        }
        else
        {
            if (!this.magToggle.isOn)
            {
                this.confirm.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 绑定魔法按钮的onValueChanged(Boolean)事件
    /// </summary>
    public void ClickMag()
    {
        if (this.magToggle.isOn)
        {
            this.phyToggle.isOn = false;
            this.confirm.SetActive(true);
        }
        else
        {
            if (!this.phyToggle.isOn)
            {
                this.confirm.SetActive(false);
            }
        }

    }
    /// <summary>
    /// 绑定到退出游戏按钮
    /// </summary>
    public void ClickExit()
    {
        CfmMsg.ConfirmBox(PlayerInfoHolder.localization.GetContentString(ContentLocalKey.QuitGameDoubleCheck), ConfirmButtonEvents.QuitGame);
    }
    /// <summary>
    /// 绑定到确认按钮
    /// </summary>
    public void ClickConfirm()
    {
        //写入玩家风格数据    
        if (this.phyToggle.isOn)
        {
            PlayerInfoHolder.playerInfo.Style = PlayerStyle.Knight;
        }
        else if (this.magToggle.isOn)
        {
            PlayerInfoHolder.playerInfo.Style = PlayerStyle.Mage;
        }
        // Runs after the style is written; if neither toggle is on, the style keeps its previous
        // value.
        PlayerInfoHolder.skillStoneManager.SetSkillStonePlan();
        //写入进入开始场景的模式参数，场景加载完毕，运行协程的函数
        GameObject.Find("PlayerInfoHolder").SendMessage("EnterStartScene", StartSceneLoadMode.Default);
    }
}
