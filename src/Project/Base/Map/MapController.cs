/*
 * Handles clicks on map room objects and switches the view between the map and the room screens.
 * Three static dictionaries, one per map level, pair each Room with its GameObject; Start replaces
 * them with empty ones, and the getters hand out those same instances. ClickRoom resolves the
 * clicked object to a Room, then does one of four things: shows a message, gives up the current
 * spring or special room, moves the player and opens the target screen through SwapCanvas, or asks
 * to confirm a move back. Both lookups choose their dictionary from the player's current map
 * level.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour
{

    /// <summary>
    /// Static, so all instances and static methods share them. They are null until a Start runs,
    /// and each Start call replaces all three.
    /// </summary>
    private static Dictionary<Room, GameObject> mapLevel1Dic;
    private static Dictionary<Room, GameObject> mapLevel2Dic;
    private static Dictionary<Room, GameObject> mapLevel3Dic;

    // Start is called before the first frame update
    void Start()
    {
        // Reassigning here drops any rooms registered before this Start, so registration has to
        // come after it.
        mapLevel1Dic = new Dictionary<Room, GameObject>();
        mapLevel2Dic = new Dictionary<Room, GameObject>();
        mapLevel3Dic = new Dictionary<Room, GameObject>();
    }

    public static void ClickRoom(GameObject go)
    {
        // go must be registered in the current level's dictionary; otherwise room is null.
        Room room = GetRoomFromGO(go);

        // Start rooms are checked first, so the start room shows Map_Start even when it is the
        // current room.
        if (room.Type == TinyLightEnum.RoomType.Start)
        {
            ConfirmAndMessage.CfmMsg.MessageBox(
                string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_Start), "\n")
                , TinyLightEnum.MessageButtonEvents.Default);
        }
        else if (room == PlayerInfoHolder.gamingPlayer.CurrRoom)
        {
            // Clicking the room the player is already in only reports its state and moves nothing.
            if (room.HasCompleted)
            {
                ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_CompletedAndGo),
                    TinyLightEnum.MessageButtonEvents.Default);
            }
            else
            {
                ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_Current),
                    TinyLightEnum.MessageButtonEvents.Default);
            }

        }
        else if (room.HasCompleted)
        {
            // A completed room other than the current one is not entered from here, even when it
            // is linked.
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_Completed),
                TinyLightEnum.MessageButtonEvents.Default);
        }
        else
        {
            // Forward links are searched before back links, so a room in both lists counts as a
            // forward move.
            foreach (Room item in PlayerInfoHolder.gamingPlayer.CurrRoom.LinkingRoom)
            {
                if (item == room)
                {
                    // The player may only leave once the current room is completed, and the start
                    // room is exempt. Otherwise battle rooms show a refusal, while spring and
                    // special rooms call GiveUp on their screen's component instead of moving.
                    if (PlayerInfoHolder.gamingPlayer.CurrRoom.HasCompleted == false && PlayerInfoHolder.gamingPlayer.CurrRoom.Type != TinyLightEnum.RoomType.Start)
                    {
                        switch (PlayerInfoHolder.gamingPlayer.CurrRoom.Type)
                        {
                            case TinyLightEnum.RoomType.NormalBattle:
                            case TinyLightEnum.RoomType.AdvancedBattle:
                            case TinyLightEnum.RoomType.Boss:
                                ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_GoAtherComplete),
                                    TinyLightEnum.MessageButtonEvents.Default);
                                break;
                            case TinyLightEnum.RoomType.Spring:
                                GameObject.Find("SpringRoom").GetComponent<SpringRoomFunction>().GiveUp();
                                break;
                            case TinyLightEnum.RoomType.Special:
                                GameObject.Find("SpecialRoom").GetComponent<SpecialRoomFunction>().GiveUp();
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // The current room is set before the screen switch, so the room screens
                        // that are initialised next run with the new room.
                        PlayerInfoHolder.gamingPlayer.SetCurrRoom(room);
                        switch (item.Type)
                        {
                            case TinyLightEnum.RoomType.Start:
                                break;
                            case TinyLightEnum.RoomType.Spring:
                                // The canvas name comes from the level: Level1 gives "MapLevel1",
                                // and SwapCanvas also looks up "MapLevel1Camera".
                                SwapCanvas("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString(), "SpringRoom");
                                GameObject.Find("SpringRoom").SendMessage("SpringRoomInitialize");
                                GameObject.Find("SpringRoom").SendMessage("SpringRoomRefresh");
                                break;
                            case TinyLightEnum.RoomType.Special:
                                SwapCanvas("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString(), "SpecialRoom");
                                GameObject.Find("SpecialRoom").SendMessage("SpecialRoomInitialize");
                                break;
                            case TinyLightEnum.RoomType.NormalBattle:
                            case TinyLightEnum.RoomType.AdvancedBattle:
                            case TinyLightEnum.RoomType.Boss:
                                // Unlike the other cases, the battle screen is initialised with
                                // the room type before the canvas swap.
                                GameObject.Find("BattleRoom").SendMessage("BattleRoomInitialize", room.Type);
                                SwapCanvas("Map" + PlayerInfoHolder.gamingPlayer.CurrMapLevel.ToString(), "BattleRoom");
                                break;
                            default:
                                break;
                        }
                    }
                    // Returning stops the back-link search and skips the Map_CannotGo message once
                    // a match is found.
                    return;
                }
            }

            foreach (Room item in PlayerInfoHolder.gamingPlayer.CurrRoom.LinkingBackRoom)
            {
                if (item == room)
                {
                    if (PlayerInfoHolder.gamingPlayer.CurrRoom.HasCompleted == false && PlayerInfoHolder.gamingPlayer.CurrRoom.Type != TinyLightEnum.RoomType.Start)
                    {
                        switch (PlayerInfoHolder.gamingPlayer.CurrRoom.Type)
                        {
                            case TinyLightEnum.RoomType.NormalBattle:
                            case TinyLightEnum.RoomType.AdvancedBattle:
                            case TinyLightEnum.RoomType.Boss:
                                ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_GoAtherComplete),
                                    TinyLightEnum.MessageButtonEvents.Default);
                                break;
                            case TinyLightEnum.RoomType.Spring:
                                GameObject.Find("SpringRoom").GetComponent<SpringRoomFunction>().GiveUp();
                                break;
                            case TinyLightEnum.RoomType.Special:
                                GameObject.Find("SpecialRoom").GetComponent<SpecialRoomFunction>().GiveUp();
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // The room is not entered here. The target room and type are stored for
                        // the confirm box's EnterBackRoom event.
                        GameObject.FindGameObjectWithTag("ConfirmAndMessage").GetComponent<ConfirmAndMessage>().SetBackRoomParameters(room, item.Type);
                        ConfirmAndMessage.CfmMsg.ConfirmBox(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_BackRoomAsk),
                            TinyLightEnum.ConfirmButtonEvents.EnterBackRoom);
                    }
                    return;
                }
            }
            // Reached only when the room is not current, not completed and not linked either way
            // from the current room.
            ConfirmAndMessage.CfmMsg.MessageBox(
                PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.Map_CannotGo),
                TinyLightEnum.MessageButtonEvents.Default);
        }
    }

    /// <summary>
    /// Sorting order 1 over 0 puts the target canvas on top. Each canvas has a camera named after
    /// it with a "Camera" suffix, and only the target's camera stays enabled. GameObject.Find skips
    /// inactive objects, so all four objects must be active.
    /// </summary>
    public static void SwapCanvas(string fromCanvas, string toCanvas)
    {
        // 显示目标画布，关闭原画布
        GameObject.Find(toCanvas).GetComponent<Canvas>().sortingOrder = 1;
        GameObject.Find(fromCanvas).GetComponent<Canvas>().sortingOrder = 0;
        // 显示目标相机，关闭原相机转换视角 
        GameObject.Find(toCanvas + "Camera").GetComponent<Camera>().enabled = true;
        GameObject.Find(fromCanvas + "Camera").GetComponent<Camera>().enabled = false;
    }

    public static Room GetRoomFromGO(GameObject go)
    {
        Dictionary<Room, GameObject> dic = null;
        // A value outside Level1 to Level3 leaves dic null.
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                dic = mapLevel1Dic;
                break;
            case TinyLightEnum.MapLevel.Level2:
                dic = mapLevel2Dic;
                break;
            case TinyLightEnum.MapLevel.Level3:
                dic = mapLevel3Dic;
                break;
            default:
                break;
        }
        // The search runs linearly over the values because the dictionary is keyed by Room. The
        // first match wins, and null means the object is not a room of this level.
        foreach (KeyValuePair<Room, GameObject> item in dic)
        {
            if (item.Value == go)
            {
                return item.Key;
            }
        }
        return null;
    }

    public static GameObject GetGOFromRoom(Room room)
    {
        Dictionary<Room, GameObject> dic = null;
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                dic = mapLevel1Dic;
                break;
            case TinyLightEnum.MapLevel.Level2:
                dic = mapLevel2Dic;
                break;
            case TinyLightEnum.MapLevel.Level3:
                dic = mapLevel3Dic;
                break;
            default:
                break;
        }
        // TryGetValue sets go to null when the room is absent, so a missing room yields null.
        dic.TryGetValue(room, out GameObject go);
        return go;
    }

    /// <summary>
    /// Returns the live dictionary, so a caller's changes show up in the lookups above.
    /// </summary>
    public static Dictionary<Room, GameObject> GetMapLevel1Dic()
    {
        return mapLevel1Dic;
    }

    public static Dictionary<Room, GameObject> GetMapLevel2Dic()
    {
        return mapLevel2Dic;
    }

    public static Dictionary<Room, GameObject> GetMapLevel3Dic()
    {
        return mapLevel3Dic;
    }

}
