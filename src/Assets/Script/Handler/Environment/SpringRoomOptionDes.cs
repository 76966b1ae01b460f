/*
 * Shows a hover description for a spring room option. The option is identified by its GameObject
 * name, and the text is chosen by that name and the current map level; for Option3 it also depends
 * on how many times it has been bought. The description is the sibling object named Description,
 * shown when the pointer enters and hidden when it leaves.
 */
using UnityEngine;
using TMPro;

public class SpringRoomOptionDes : MonoBehaviour
{
    /// <summary>
    /// Unity calls this when the pointer enters the object's collider. Outside Level1, or for any
    /// other name, the text keeps its previous content and the box is still shown.
    /// </summary>
    private void OnMouseEnter()
    {
        GameObject des = base.gameObject.transform.parent.Find("Description").gameObject;
        switch (gameObject.name)
        {
            case "Option1":
                switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
                {
                    case TinyLightEnum.MapLevel.Level1:
                        des.GetComponentInChildren<TextMeshProUGUI>().text =
                            PlayerInfoHolder.localization.GetUIString(TinyLightEnum.UILocalKey.Spr_O1M1);
                        break;
                }
                break;
            case "Option2":
                switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
                {
                    case TinyLightEnum.MapLevel.Level1:
                        des.GetComponentInChildren<TextMeshProUGUI>().text =
                            PlayerInfoHolder.localization.GetUIString(TinyLightEnum.UILocalKey.Spr_O2M1);
                        break;
                }
                break;
            case "Option3":
                switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
                {
                    case TinyLightEnum.MapLevel.Level1:
                        // Counter values 0, 1 and 2 select the text for the first, second and
                        // third purchase, matching the prices SpringRoomFunction charges at those
                        // values.
                        switch (SpringRoomFunction.GetCurrOption3ClickNum())
                        {
                            case 0:
                                des.GetComponentInChildren<TextMeshProUGUI>().text =
                                    PlayerInfoHolder.localization.GetUIString(TinyLightEnum.UILocalKey.Spr_O3M1_1);
                                break;
                            case 1:
                                des.GetComponentInChildren<TextMeshProUGUI>().text =
                                    PlayerInfoHolder.localization.GetUIString(TinyLightEnum.UILocalKey.Spr_O3M1_2);
                                break;
                            case 2:
                                des.GetComponentInChildren<TextMeshProUGUI>().text =
                                    PlayerInfoHolder.localization.GetUIString(TinyLightEnum.UILocalKey.Spr_O3M1_3);
                                break;
                        }
                        break;
                }
                break;
            default:
                break;
        }
        des.SetActive(true);
    }
    private void OnMouseExit()
    {
        base.gameObject.transform.parent.Find("Description").gameObject.SetActive(false);
    }
}
