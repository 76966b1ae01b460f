/*
 * Mirrors the player's battle stats into every corner info box in the scene. Start finds each
 * object tagged CornerInfoBox and stores its health, light value, gold and exp text components in
 * four static lists, one entry per box in the same order. Each update method then writes the same
 * formatted value into every entry of its list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class CornerInfoBoxWatcher : MonoBehaviour
{
    // 玩家在戰鬥中的血量文本
    private static List<TextMeshProUGUI> healthTMP;
    // 玩家在戰鬥中的光感文本
    private static List<TextMeshProUGUI> lightValueTMP;
    // 玩家在戰鬥中獲得的金錢文本
    private static List<TextMeshProUGUI> inGameGoldTMP;
    // 玩家在戰鬥中獲得的經驗值文本
    private static List<TextMeshProUGUI> expTMP;


    // Start is called before the first frame update
    void Start()
    {
        healthTMP = new List<TextMeshProUGUI> ();
        lightValueTMP = new List<TextMeshProUGUI> ();
        inGameGoldTMP = new List<TextMeshProUGUI> ();
        expTMP = new List<TextMeshProUGUI> ();

        // FindGameObjectsWithTag returns only active objects, so a box that is inactive at Start
        // is never updated. Each box must have the four child paths below, or Find yields null and
        // the access throws.
        foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag ("CornerInfoBox"))
        {
            healthTMP.Add (gameObject.transform.Find ("Health/text").gameObject.GetComponent<TextMeshProUGUI> ());
            lightValueTMP.Add (gameObject.transform.Find ("LightValue/text").gameObject.GetComponent<TextMeshProUGUI> ());
            inGameGoldTMP.Add (gameObject.transform.Find ("InGameGold/text").gameObject.GetComponent<TextMeshProUGUI> ());
            expTMP.Add (gameObject.transform.Find ("Exp/text").gameObject.GetComponent<TextMeshProUGUI> ());
        }
    }

    /// <summary>
    /// 更新玩家血量
    /// </summary>
    private void UpdateHealth()
    {
        foreach (TextMeshProUGUI text in healthTMP)
        {
            // The float cast keeps the division from truncating: 45 of 60 HP gives 0.75, which
            // shows as 75.0%.
            text.text = string.Format ("{0}%", ((float)PlayerInfoHolder.gamingPlayer.CurrHp / PlayerInfoHolder.gamingPlayer.GetMaxHp () * 100f).ToString ("F1"));
        }
    }

    /// <summary>
    /// 更新光感數值
    /// </summary>
    private void UpdateLightValue()
    {
        foreach (TextMeshProUGUI text in lightValueTMP)
        {
            text.text = string.Format ("{0}%", ((PlayerInfoHolder.gamingPlayer.CurrLightValue / PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue ()) * 100f).ToString ("F1"));
        }
    }

    /// <summary>
    /// 更新遊戲內金錢
    /// </summary>
    private void UpdateInGameGold()
    {
        foreach (TextMeshProUGUI text in inGameGoldTMP)
        {
            text.text = PlayerInfoHolder.gamingPlayer.InGameGold.ToString ();
        }
    }

    /// <summary>
    /// 更新遊戲內經驗值
    /// </summary>
    private void UpdateExp()
    {
        foreach(TextMeshProUGUI text in expTMP)
        {
            // Uses the same percentage form as health: 30 of 120 exp shows as 25.0%.
            text.text = string.Format ("{0}%", ((float)PlayerInfoHolder.gamingPlayer.CurrentExp / PlayerInfoHolder.gamingPlayer.NextLevelExp * 100f).ToString ("F1"));
        }
    }
}
