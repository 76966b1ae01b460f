/*
 * Forwards a click on this room's object to MapController.ClickRoom, passing its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomController : MonoBehaviour
{
    //给Button组件的OnClick等控件添加方法
    public void ClickRoom()
    {
        MapController.ClickRoom(gameObject);
    }
}
