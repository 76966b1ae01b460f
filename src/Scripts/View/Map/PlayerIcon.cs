/*
 * Keeps the player marker on the map. RefreshParent moves it under the Rooms panel of the player's
 * current level, and RefreshPosition sets it 30 units above the object of the player's current
 * room. The parent must be set first, because room objects are placed in that panel's local
 * coordinates.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerIcon : MonoBehaviour
{
    void RefreshParent()
    {
        Transform parent = null;
        switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                parent=GameObject.Find("MapLevel1").transform.Find("MapPanel/Rooms");
                break;
            case TinyLightEnum.MapLevel.Level2:
                parent=GameObject.Find("MapLevel2").transform.Find("MapPanel/Rooms");
                break;
            case TinyLightEnum.MapLevel.Level3:
                parent = GameObject.Find("MapLevel3").transform.Find("MapPanel/Rooms");
                break;
        }
        gameObject.transform.SetParent(parent);
    }
    void RefreshPosition()
    {
        float x = MapController.GetGOFromRoom(PlayerInfoHolder.gamingPlayer.CurrRoom).transform.localPosition.x;
        float y = MapController.GetGOFromRoom(PlayerInfoHolder.gamingPlayer.CurrRoom).transform.localPosition.y+30f;//加一格子
        gameObject.transform.localPosition = new Vector3(x, y, 0);
    }
}
