/*
 * Relays a light value change by sending UpdateLightValue to the tagged watcher and to the level-1
 * map corner info box.
 */
using UnityEngine;

public class LightValueObserver : Observer
{
    public LightValueObserver() { }

    public override void Response()
    {
        GameObject.FindGameObjectWithTag("LightValueWatcher").SendMessage("UpdateLightValue");
        GameObject.Find("MapLevel1/MapPanel/CornerInfoBox").SendMessage("UpdateLightValue");
    }

    public override void Response(object o)
    {
        
    }
}
