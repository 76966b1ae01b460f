/*
 * Fills the battle scene's skill stone buttons from the player's skill stone data. LoadSkillStones
 * picks the enum that matches the player's style and walks SkillStonePlan by index. For each entry
 * it names the button and its parent after that index and sets the icon. It then refreshes the
 * same index's charge bar, cooldown and charge level from SkillStoneList. The arrays of buttons,
 * bars, texts and level images are parallel, so index i in each belongs to the same stone, and
 * each array must be at least as long as the plan. Styles other than Knight and Mage leave the
 * buttons untouched.
 */
using static TinyLightEnum;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Assertions;

/// <summary>
/// 戰鬥場景，技能石的監視腳本
/// </summary>
public class SkillStoneWatcher : MonoBehaviour
{
    // 物理技能圖示
    public Sprite[] phySkillIcons;
    // 魔法技能圖示
    public Sprite[] magSkillIcons;
    // 技能石按鈕
    public GameObject[] skills;
    // 充能等級圖示
    public Sprite[] chargeLevelIcons;
    // 充能等級顯示圖示
    public GameObject[] watcherList;
    // 冷卻剩下回合文本
    public GameObject[] skillCDTextList;
    // 充能進度條
    public GameObject[] sliders;

    /// <summary>
    /// 加載玩家技能石
    /// </summary>
    private void LoadSkillStones()
    {
        PlayerStyle playerStyle = PlayerInfoHolder.playerInfo.Style;
        // 遍歷目前技能石總數
        switch (playerStyle)
        {
            // 戰士
            case PlayerStyle.Knight:
                {
                    // The refresh calls read plan entry i and SkillStoneList entry i as the same
                    // stone.
                    for (int i = 0; i < PlayerInfoHolder.skillStoneManager.SkillStonePlan.Count; ++i)
                    {
                        // 讀取技能類型
                        skills[i].name = i.ToString ();
                        // Both the button and its parent are named by index, for example "0", "1",
                        // "2".
                        skills[i].transform.parent.gameObject.name = i.ToString ();
                        // The plan entry is parsed by its name, so it must match a
                        // KnightSkillStone name exactly; otherwise Enum.Parse throws
                        // ArgumentException.
                        var skillType = System.Enum.Parse (typeof (KnightSkillStone), PlayerInfoHolder.skillStoneManager.SkillStonePlan[i].ToString ());
                        if (skillType is KnightSkillStone)
                        {
                            switch ((KnightSkillStone)skillType)
                            {
                                case KnightSkillStone.DeterminedSlash:
                                    {
                                        // Knight icons are taken by position: DeterminedSlash uses
                                        // 0, BlessShield uses 1 and LightBlade uses 2. Any other
                                        // value keeps the button's current sprite.
                                        skills[i].GetComponent<Image> ().sprite = phySkillIcons[0];
                                        break;
                                    }
                                case KnightSkillStone.BlessShield:
                                    {
                                        skills[i].GetComponent<Image> ().sprite = phySkillIcons[1];
                                        break;
                                    }
                                case KnightSkillStone.LightBlade:
                                    {
                                        skills[i].GetComponent<Image> ().sprite = phySkillIcons[2];
                                        break;
                                    }
                            }
                        }

                        this.RefreshSkillStoneChargeValue (i);
                        this.RefreshSkillStoneCD (i);
                        this.RefreshSkillStoneChargeLevel (i);
                    }
                    break;
                }
            // 魔法師
            case PlayerStyle.Mage:
                {
                    for (int i = 0; i < PlayerInfoHolder.skillStoneManager.SkillStonePlan.Count; ++i)
                    {
                        // 讀取技能類型
                        skills[i].name = i.ToString ();
                        skills[i].transform.parent.gameObject.name = i.ToString ();
                        // Works like the Knight branch, using MageSkillStone names and
                        // magSkillIcons in the order MagicOrb, MarkActivation, FullMoon.
                        var skillType = System.Enum.Parse (typeof (MageSkillStone), PlayerInfoHolder.skillStoneManager.SkillStonePlan[i].ToString ());
                        if (skillType is MageSkillStone)
                        {
                            switch ((MageSkillStone)skillType)
                            {
                                case MageSkillStone.MagicOrb:
                                    {
                                        skills[i].GetComponent<Image> ().sprite = magSkillIcons[0];
                                        break;
                                    }
                                case MageSkillStone.MarkActivation:
                                    {
                                        skills[i].GetComponent<Image> ().sprite = magSkillIcons[1];
                                        break;
                                    }
                                case MageSkillStone.FullMoon:
                                    {
                                        skills[i].GetComponent<Image> ().sprite = magSkillIcons[2];
                                        break;
                                    }
                            }
                        }

                        this.RefreshSkillStoneChargeValue (i);
                        this.RefreshSkillStoneCD (i);
                        this.RefreshSkillStoneChargeLevel (i);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// 更新充能量
    /// </summary>
    /// <param name="index"></param>
    private void RefreshSkillStoneChargeValue(int index)
    {
        float targetValue = 0;
        SkillStone targetSkillStone = PlayerInfoHolder.skillStoneManager.SkillStoneList[index];
        if (targetSkillStone.CurrChargeLevel != targetSkillStone.MaxChargeLevel)
        {
            // The bar shows progress toward the current level's requirement: a stone at level 1
            // with 3 charge and ChargeReqList[1] of 6 fills to 0.5. ChargeReqList needs an entry
            // for every level below MaxChargeLevel.
            targetValue = targetSkillStone.CurrChargeValue / targetSkillStone.ChargeReqList[targetSkillStone.CurrChargeLevel];
        }
        else
        {
            // At max level there is no further requirement, so the bar is shown full.
            targetValue = 1f;
        }
        sliders[index].GetComponent<Slider> ().value = targetValue;
    }

    /// <summary>
    /// 更新冷卻
    /// </summary>
    /// <param name="index"></param>
    private void RefreshSkillStoneCD(int index)
    {
        int cd = PlayerInfoHolder.skillStoneManager.SkillStoneList[index].CurrCoolDown;
        // Any remaining cooldown locks the button, and it unlocks when the cooldown reaches zero.
        // The label shows the count, including 0.
        if (cd != 0)
        {
            skills[index].GetComponent<Button> ().interactable = false;
        }
        else
        {
            skills[index].GetComponent<Button> ().interactable = true;
        }

        skillCDTextList[index].GetComponent<TextMeshProUGUI> ().text = cd.ToString ();
    }

    /// <summary>
    /// 更新充能等級
    /// </summary>
    /// <param name="index"></param>
    private void RefreshSkillStoneChargeLevel(int index)
    {
        int chargeLevel = PlayerInfoHolder.skillStoneManager.SkillStoneList[index].CurrChargeLevel;
        // chargeLevelIcons is indexed by level, so it needs MaxChargeLevel + 1 sprites.
        watcherList[index].GetComponent<Image> ().sprite = chargeLevelIcons[chargeLevel];
    }
}
