/*
 * Rebuilds the status icon rows for the monster and the player from their status managers. Start
 * loads the blank status prefab. Each update destroys every icon in its row, then instantiates one
 * copy per status in the manager's order. Each copy is named by its index, gets its sprite through
 * GetStatusIcon, and has its Duration and Parameter labels filled from the status. Monster icons
 * are anchored to the left edge and run rightward, while player icons are anchored to the right
 * edge and run leftward. Start must run before any update so the prefab is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static TinyLightEnum;

/// <summary>
/// 狀態的監測器
/// </summary>
public class StatusWatcher : MonoBehaviour
{
    // 怪物的狀態集
    public GameObject monsterStatus;
    // 角色的狀態集
    public GameObject playerStatus;
    // 預設的空白狀態
    private GameObject blankStatusPfb;

    // Start is called before the first frame update
    void Start()
    {
        // The as cast leaves blankStatusPfb null if no GameObject is at Prefabs/BlankStatus.
        blankStatusPfb = Resources.Load ("Prefabs/BlankStatus") as GameObject;
    }

    // 更新怪物狀態
    private void UpdateMonsterStatus()
    {
        if (monsterStatus.transform.childCount != 0)
        {
            for (int i = 0; i < monsterStatus.transform.childCount; ++i)
            {
                // Destroy is deferred to the end of the frame, so the loop reaches every old child
                // by index, and the icons created below are not among them.
                Destroy (monsterStatus.transform.GetChild (i).gameObject);
            }
        }

        if (BattleRoomFunction.monsterHolder.StatusMng.GetStatusCount () != 0)
        {
            // Status i is placed in slot i, so the row follows the manager's order.
            for (int i = 0; i < BattleRoomFunction.monsterHolder.StatusMng.GetStatusCount (); ++i)
            {
                GameObject status = Instantiate<GameObject> (blankStatusPfb, monsterStatus.transform);
                // Icons are named "0", "1" and so on, matching their index in the manager.
                status.name = i.ToString ();
                Status srcStatus = BattleRoomFunction.monsterHolder.StatusMng.GetStatusAt (i);
                status.GetComponent<Image> ().sprite = GetStatusIcon (srcStatus.StatusType);
                status.GetComponent<RectTransform> ().anchorMax = new Vector2 (0, 0.5f);
                status.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 0.5f);
                // Slots are 25 units apart, starting 15 units in: statuses 0, 1 and 2 sit at x =
                // 15, 40 and 65.
                status.transform.localPosition = new Vector3 (15 + 25 * i, 0, 0);
                // The prefab must have children named Duration and Parameter, or Find returns null
                // and the lookup throws.
                status.transform.Find ("Duration").gameObject.GetComponent<TextMeshProUGUI> ().text = srcStatus.PrintDuration ();
                status.transform.Find ("Parameter").gameObject.GetComponent<TextMeshProUGUI> ().text = srcStatus.PrintParameter ();
            }
        }
    }

    // 更新玩家狀態
    private void UpdatePlayerStatus()
    {
        if (playerStatus.transform.childCount != 0)
        {
            for (int i = 0; i < playerStatus.transform.childCount; ++i)
            {
                Destroy (playerStatus.transform.GetChild (i).gameObject);
            }
        }

        if (PlayerInfoHolder.gamingPlayer.StatusMng.GetStatusCount () != 0)
        {
            for (int i = 0; i < PlayerInfoHolder.gamingPlayer.StatusMng.GetStatusCount (); ++i)
            {
                GameObject status = Instantiate<GameObject> (blankStatusPfb, playerStatus.transform);
                status.name = i.ToString ();
                Status srcStatus = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatusAt (i);
                status.GetComponent<Image> ().sprite = GetStatusIcon (srcStatus.StatusType);
                status.GetComponent<RectTransform> ().anchorMax = new Vector2 (1f, 0.5f);
                status.GetComponent<RectTransform> ().anchorMin = new Vector2 (1f, 0.5f);
                // Mirrors the monster row: x = -15, -40, -65 from the right edge.
                status.transform.localPosition = new Vector3 (-15 - 25 * i, 0, 0);
                status.transform.Find ("Duration").gameObject.GetComponent<TextMeshProUGUI> ().text = srcStatus.PrintDuration ();
                status.transform.Find ("Parameter").gameObject.GetComponent<TextMeshProUGUI> ().text = srcStatus.PrintParameter ();
            }
        }
    }

    /// <summary>
    /// 取得狀態圖標
    /// </summary>
    /// <param name="statusType"></param>
    /// <returns></returns>
    private Sprite GetStatusIcon(StatusType statusType)
    {
        var targetImageName = "";
        // Each case maps a status type to a sprite file name under StatusIcon, and the names
        // differ from the enum names: BreakDown loads Breakdown and MB_InCharge loads
        // OOCMagicBook. The three Knight cases, and any type with no case, leave targetImageName
        // as initialized.
        switch (statusType)
        {
            case StatusType.AtkWillPlus:
                targetImageName = "AtkWill";
                break;
            case StatusType.BreakDown:
                targetImageName = "Breakdown";
                break;
            case StatusType.BreakDownResistance:
                targetImageName = "BreakdownResis";
                break;
            case StatusType.LostChapter_InCharge:
                targetImageName = "LostChapter";
                break;
            case StatusType.MB_Alfa:
                targetImageName = "MagicStyle_Alpha";
                break;
            case StatusType.MB_Beta:
                targetImageName = "MagicStyle_Beta";
                break;
            case StatusType.MB_Gama:
                targetImageName = "MagicStyle_Gama";
                break;
            case StatusType.MB_InCharge:
                targetImageName = "OOCMagicBook";
                break;
            case StatusType.Mushroom:
                targetImageName = "Mushroom";
                break;
            case StatusType.NWS_Shield:
                targetImageName = "NorthWellShield";
                break;
            case StatusType.NWS_Weakness:
                targetImageName = "NorthWellShieldBreak";
                break;
            case StatusType.SB_SecretFeather:
                targetImageName = "StrangeBird";
                break;
            case StatusType.SE_Engraver:
                targetImageName = "Engraver";
                break;
            case StatusType.SE_Skillstone:
                targetImageName = "ShadowStone";
                break;
            case StatusType.ShadowBack:
                targetImageName = "ShadowBack";
                break;
            case StatusType.ShadowBackCount:
                targetImageName = "ShadowBackCount";
                break;
            case StatusType.SS_CagedLight:
                targetImageName = "CagedLight";
                break;
            case StatusType.SS_DirtyRise:
                targetImageName = "DirtyRise";
                break;
            case StatusType.SS_LightCage:
                targetImageName = "LightCage";
                break;
            case StatusType.Knight_InDefence:
                targetImageName = "";
                break;
            case StatusType.Knight_LightBlade:
                targetImageName = "";
                break;
            case StatusType.Knight_MustCrit:
                targetImageName = "";
                break;
        }
        // Loading with typeof(Sprite) plus the as cast gives null when no sprite exists at the
        // path, and the icon's Image then gets a null sprite.
        return Resources.Load ("StatusIcon/" + targetImageName, typeof (Sprite)) as Sprite;
    }
}
