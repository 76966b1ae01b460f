/*
 * On a parameterless notification, reparents the player icon, then places the player in the Start
 * room of the map matching CurrMapLevel and logs that room's type. A CurrMapLevel outside the
 * three handled levels leaves room null.
 */
using UnityEngine;
using static TinyLightEnum;

public class MapLevelObserver : Observer
{

    public MapLevelObserver() { }

    public override void Response()
    { 
        // Sent first, by name; GameObject.Find returns null when no active object has that name,
        // so PlayerIcon must be in the scene.
        GameObject.Find("PlayerIcon").SendMessage("RefreshParent");
        GameObject room = null;
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case MapLevel.Level1:
                room = GameObject.Find("MapLevel1").transform.Find("MapPanel/Rooms/Start").gameObject;
                break;
            case MapLevel.Level2:
                room = GameObject.Find("MapLevel2").transform.Find("MapPanel/Rooms/Start").gameObject;
                break;
            case MapLevel.Level3:
                room = GameObject.Find("MapLevel3").transform.Find("MapPanel/Rooms/Start").gameObject;
                break;
        }
        PlayerInfoHolder.gamingPlayer.SetCurrRoom(MapController.GetRoomFromGO(room));
        Debug.Log("#####MapLevelObserver response: player is in " + PlayerInfoHolder.gamingPlayer.CurrRoom.Type);
    }

    public override void Response(object o)
    {
    }
}
