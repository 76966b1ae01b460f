/*
 * UI button handlers for the map and room screens. They open the quit confirm, switch between the
 * current map canvas and the canvas of the room the player is in, and open settings panels. A
 * static helper spawns an animated text popup. Map canvases are named "Map" plus the player's
 * current map level.
 */
using UnityEngine;
using TMPro;
using static TinyLightEnum;

public class ButtonPanelController : MonoBehaviour
{
    public static void AppearOnlyText(Transform fatherTF, float positionX, float positionY, string content, float size)
    {
        // Loads the Text_Appear prefab from Resources and parents it under fatherTF, so the
        // position set below is local to that parent.
        GameObject AppearText = Instantiate(Resources.Load("Prefabs/Text_Appear", typeof(GameObject)) as GameObject, fatherTF);
        AppearText.GetComponent<TextMeshProUGUI>().fontSize = size;
        AppearText.GetComponent<TextMeshProUGUI>().text = content;
        AppearText.transform.localPosition = new Vector3(positionX, positionY, 0);
        AppearText.GetComponent<Animation>().Play();
    }

    public void TestButton()
    {
        PlayerInfoHolder.gamingPlayer.AddInGameGold(999);
        GameObject.Find("SpecialRoom").SendMessage("SpecialRoomInitialize");
    }

    public void GiveUp()
    {
        ConfirmAndMessage.CfmMsg.ConfirmBox(PlayerInfoHolder.localization.GetContentString(ContentLocalKey.Map_Quit), ConfirmButtonEvents.ExitMap);
    }

    public void BackToRoom()
    {
        // For map level 2 this gives "Map2".
        string thisCanvasName = "Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString();
        string nextCanvasName = "";
        // The BackToRoom button is hidden on leaving the map and shown again by SeeMap.
        GameObject.Find("MapPanel").transform.Find("BackToRoom").gameObject.SetActive(false);

        switch (PlayerInfoHolder.gamingPlayer.CurrRoom.Type)
        {
            case RoomType.Spring:
                nextCanvasName = "SpringRoom";
                break;
            case RoomType.Special:
                nextCanvasName = "SpecialRoom";
                break;
            case RoomType.NormalBattle:
            case RoomType.AdvancedBattle:
            case RoomType.Boss:
                nextCanvasName = "BattleRoom";
                break;
            // Any other room type leaves the target name empty, and that empty name is still
            // passed to SwapCanvas.
            default:
                break;
        }

        MapController.SwapCanvas(thisCanvasName, nextCanvasName);
    }

    public void SeeMap()
    {
        string mapCanvasName = "Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString();
        string nextCanvasName = "";
        GameObject.Find(mapCanvasName+"/MapPanel").transform.Find("BackToRoom").gameObject.SetActive(true);

        switch (PlayerInfoHolder.gamingPlayer.CurrRoom.Type)
        {
            case RoomType.Spring:
                nextCanvasName = "SpringRoom";
                break;
            case RoomType.Special:
                nextCanvasName = "SpecialRoom";
                break;
            case RoomType.NormalBattle:
            case RoomType.AdvancedBattle:
            case RoomType.Boss:
                nextCanvasName = "BattleRoom";
                break;
            default:
                break;
        }

        // The swap arguments are the reverse of BackToRoom: from the room canvas to the map
        // canvas.
        MapController.SwapCanvas(nextCanvasName, mapCanvasName);
    }

    public void OpenSettingsPanel()
    {
        GameObject.FindGameObjectWithTag("Settings").transform.Find("Panel").gameObject.SetActive(true);
    }

    public void ShowTutorial2()
    {
        GameObject.FindGameObjectWithTag("Settings").transform.Find("Tutorial2").gameObject.SetActive(true);
    }

}
