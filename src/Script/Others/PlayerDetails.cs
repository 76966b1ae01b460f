/*
 * Fills the player details window: a basic-stats block and a combat block, each with a title, a
 * label column and a value column. Labels come from localized templates, values are formatted
 * here, and each text's ContentSizeFitter is run by hand right after it changes so sizes update in
 * the same call.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TinyLightEnum;
public class PlayerDetails : MonoBehaviour
{
    public GameObject pbs;
    public GameObject pbs_title;
    public GameObject pbs_text;
    public GameObject pbs_value;
    public GameObject combat;
    public GameObject combat_title;
    public GameObject combat_text;
    public GameObject combat_value;

    public void RefreshPlayerDetails()
    {
        pbs_title.GetComponent<TextMeshProUGUI>().text = string.Format(PlayerInfoHolder.localization.GetUIString(UILocalKey.PDetail_PBSTitle), "\n");
        pbs_title.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        pbs_title.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        // Six line breaks passed as format arguments give seven label lines, matching the seven
        // values below.
        pbs_text.GetComponent<TextMeshProUGUI>().text = string.Format(PlayerInfoHolder.localization.GetUIString(UILocalKey.PDetail_PBSText), "\n", "\n", "\n", "\n", "\n", "\n");
        pbs_text.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        // Crit rate and crit damage are fractions shown as percentages, e.g. 0.25 becomes 25.0%.
        pbs_value.GetComponent<TextMeshProUGUI>().text = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
            PlayerInfoHolder.gamingPlayer.InGameLevel,
            PlayerInfoHolder.gamingPlayer.BasicATK,
            PlayerInfoHolder.gamingPlayer.BasicMaxHp,
            PlayerInfoHolder.gamingPlayer.BasicPhyDef,
            PlayerInfoHolder.gamingPlayer.BasicMagDef,
            (PlayerInfoHolder.gamingPlayer.BasicCritRate * 100).ToString("F1") + "%",
            (PlayerInfoHolder.gamingPlayer.BasicCritDmg * 100).ToString("F1") + "%");
        pbs_value.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        // The container is laid out after its children so it fits their new sizes.
        pbs.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        pbs.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        combat_title.GetComponent<TextMeshProUGUI>().text = PlayerInfoHolder.localization.GetUIString(UILocalKey.PDetail_CCTitle);
        combat_title.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        combat_title.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        combat_text.GetComponent<TextMeshProUGUI>().text = string.Format(PlayerInfoHolder.localization.GetUIString(UILocalKey.PDetail_CCText), "\n", "\n", "\n", "\n", "\n", "\n");
        combat_text.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        // The first line shows GetCurrReqLV2 and GetCurrReqLV3 as percentages, e.g. 0.4 and 0.7
        // give 2-40.0% / 3-70.0%.
        combat_value.GetComponent<TextMeshProUGUI>().text = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
            string.Format("2-{0}% / 3-{1}%", (PlayerInfoHolder.gamingPlayer.GetCurrReqLV2() * 100).ToString("F1"), (PlayerInfoHolder.gamingPlayer.GetCurrReqLV3() * 100).ToString("F1")),
            string.Format("{0}", PlayerInfoHolder.gamingPlayer.CurrLVLevel),
            PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue().ToString("F1"),
            PlayerInfoHolder.gamingPlayer.GetCurrLVRestore().ToString("F1"),
            (PlayerInfoHolder.gamingPlayer.GetCurrHealSpeed() * 100).ToString("F1") + "%",
            PlayerInfoHolder.gamingPlayer.GetCurrShadowCutSpeed().ToString("F1"),
            PlayerInfoHolder.gamingPlayer.GetCurrSkillChargeSpeed().ToString("F1"));
        combat_value.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        // Same order as above: children first, then the combat container.
        combat.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        combat.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }
}
