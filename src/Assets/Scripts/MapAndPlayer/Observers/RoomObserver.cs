/*
 * On a parameterless notification, asks the PlayerIcon object to RefreshPosition.
 */
using UnityEngine;

public class RoomObserver : Observer {

    public RoomObserver() { }

    public override void Response()
    {
        GameObject.Find("PlayerIcon").SendMessage("RefreshPosition");
    }

    public override void Response(object o)
    {
    }
}
