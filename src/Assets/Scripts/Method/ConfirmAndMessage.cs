/*
 * Drives the game's single message box and confirm box. Callers reach the instance through the
 * static CfmMsg and show a text together with an event value. The event is remembered until the
 * player clicks the box's button, which hides the panel and runs the action for that event. Only
 * the latest event per box is kept, so a second call before the click replaces the first. Entering
 * a back room also needs SetBackRoomParameters to have stored the target room beforehand, and it
 * charges 25 gold.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static TinyLightEnum;

public class ConfirmAndMessage : MonoBehaviour
{
    public GameObject messagePanel;
    public GameObject confirmPanel;

    private TextMeshProUGUI messageTMP;
    private TextMeshProUGUI confirmTMP;
    private Button messageButton;
    private Button confirmButton;

    /// <summary>
    /// Assigned in Start, so calls made before this component's Start has run find it null.
    /// </summary>
    public static ConfirmAndMessage CfmMsg;

    private MessageButtonEvents lastMessageEvent;
    private ConfirmButtonEvents lastConfirmEvent;

    //for back room
    private Room clickedRoomObject;
    private RoomType roomType;

    /// <summary>
    /// Looks up the text and button components by child path, so the panels must keep these child
    /// names.
    /// </summary>
    private void Start()
    {
        messageTMP = messagePanel.transform.Find("Image/MessageText").gameObject.GetComponent<TextMeshProUGUI>();
        confirmTMP = confirmPanel.transform.Find("Image/ConfirmText").gameObject.GetComponent<TextMeshProUGUI>();
        messageButton = messagePanel.transform.Find("Button").gameObject.GetComponent<Button>();
        confirmButton = confirmPanel.transform.Find("ConfirmButton").gameObject.GetComponent<Button>();
        CfmMsg = this.gameObject.GetComponent<ConfirmAndMessage>();
    }

    public void MessageBox(string message,MessageButtonEvents messageEvent)
    {
        messagePanel.SetActive(true);
        messageTMP.text = message;

        lastMessageEvent = messageEvent;
    }

    public void ConfirmBox(string message,ConfirmButtonEvents confirmEvent)
    {
        confirmPanel.SetActive(true);
        confirmTMP.text = message;

        lastConfirmEvent = confirmEvent;
    }

    public void ClickMsgBoxButton()
    {
        messagePanel.SetActive(false);

        // Events with no case here, such as Default, only close the box.
        switch (lastMessageEvent)
        {
            case MessageButtonEvents.BackToMap:
                // The room is marked completed before the view swaps back to the map for the
                // current level.
                PlayerInfoHolder.gamingPlayer.CurrRoom.SetHasCompleted(true);
                MapController.SwapCanvas("SpecialRoom", ("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString()));
                break;
            case MessageButtonEvents.RefreshBox:
                GameObject.Find("SpecialRoom").GetComponent<SpecialRoomFunction>().RefreshSpecialBox();
                break;
            case MessageButtonEvents.FinishBox:
                GameObject.Find("SpecialRoom").GetComponent<SpecialRoomFunction>().FinishBox();
                break;
            case MessageButtonEvents.ExitMap:
                // Passes CaveOut as the load mode to the EnterStartScene method on the
                // PlayerInfoHolder object.
                GameObject.Find("PlayerInfoHolder").SendMessage("EnterStartScene", StartSceneLoadMode.CaveOut);
                break;
        }
    }

    public void ClickCfmBoxButton()
    {
        confirmPanel.SetActive(false);

        switch (lastConfirmEvent)
        {
            case ConfirmButtonEvents.ExitMap:
                GameObject.Find("PlayerInfoHolder").SendMessage("EnterStartScene", StartSceneLoadMode.CaveOut);
                break;
            case ConfirmButtonEvents.QuitSpecialRoom:
                PlayerInfoHolder.gamingPlayer.CurrRoom.SetHasCompleted(true);
                MapController.SwapCanvas("SpecialRoom", ("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString()));
                break;
            case ConfirmButtonEvents.QuitSpringRoom:
                PlayerInfoHolder.gamingPlayer.CurrRoom.SetHasCompleted(true);
                MapController.SwapCanvas("SpringRoom", ("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString()));
                break;
            case ConfirmButtonEvents.EnterCave:
                GameObject.Find("PlayerInfoHolder").SendMessage("EnterCave");
                break;
            case ConfirmButtonEvents.EnterBackRoom:
                GoToLinkingBackRoom();
                break;
            case ConfirmButtonEvents.QuitGame:
                Application.Quit();
                break;
            default:
                break;
        }
    }

    private void GoToLinkingBackRoom()
    {
        // With less than 25 gold the player only gets a message and stays where they are; with 25
        // or more, 25 is spent before the room change.
        if(PlayerInfoHolder.gamingPlayer.InGameGold < 25)
        {
            MessageBox(PlayerInfoHolder.localization.GetContentString(ContentLocalKey.Map_BackRoomNotEnough),MessageButtonEvents.Default);
            return;
        }
        else
        {
            PlayerInfoHolder.gamingPlayer.CostInGameGold(25);
        }


        // Uses the room stored by SetBackRoomParameters; the switch below uses the separately
        // stored roomType, not clickedRoomObject.Type.
        PlayerInfoHolder.gamingPlayer.SetCurrRoom(clickedRoomObject);

        switch (roomType)
        {
            case RoomType.Spring:
                MapController.SwapCanvas(("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString()), "SpringRoom");
                // The spring room is initialized and then refreshed after its canvas is shown.
                GameObject.Find("SpringRoom").SendMessage("SpringRoomInitialize");
                GameObject.Find("SpringRoom").SendMessage("SpringRoomRefresh");
                break;
            case RoomType.Special:
                MapController.SwapCanvas(("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString()), "SpecialRoom");
                GameObject.Find("SpecialRoom").SendMessage("SpecialRoomInitialize");
                break;
            case RoomType.NormalBattle:
            case RoomType.AdvancedBattle:
            case RoomType.Boss:
                // The battle room is initialized with the clicked room's type before its canvas is
                // shown.
                GameObject.Find("BattleRoom").SendMessage("BattleRoomInitialize", clickedRoomObject.Type);
                MapController.SwapCanvas(("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString()), "BattleRoom");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stores the target for a later EnterBackRoom confirm; nothing happens until that confirm is
    /// clicked.
    /// </summary>
    public void SetBackRoomParameters(Room clickedRoomObject,RoomType roomType)
    {
        this.clickedRoomObject = clickedRoomObject;
        this.roomType = roomType;
    }
}
