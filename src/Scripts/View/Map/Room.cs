/*
 * Node of the map graph. RandomMap sets its road coordinates and fills its forward and back link
 * lists, MapGenerator draws it, and SetHasCompleted marks it as done and greys out its drawn
 * object. The link lists are created in the constructor and have no setters, so callers can add to
 * them but cannot replace them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room
{
    //相当于数学中的二维笛卡尔直角坐标系，x值为路线，y值为每条路线的顺序数
    private int roadNum;//路线号,二维数组index确定
    private int roadIndex;//路线上的房间编号,二维数组index确定
    //与该房间相连通的房间
    private List<Room> linkingRoom;
    //与该房间相反方向上连接通的房间
    private List<Room> linkingBackRoom;
    private TinyLightEnum.RoomType type;//房间类型
    private bool hasCompleted;
    /// <summary>
    /// Start and Boss rooms are never given coordinates and keep 0 for both RoadNum and RoadIndex.
    /// </summary>
    public int RoadNum
    {
        get
        {
            return this.roadNum;
        }
        set
        {
            this.roadNum = value;
        }
    }
    public int RoadIndex
    {
        get
        {
            return this.roadIndex;
        }
        set
        {
            this.roadIndex = value;
        }
    }
    public List<Room> LinkingRoom
    {
        get
        {
            return this.linkingRoom;
        }
    }
    public List<Room> LinkingBackRoom
    {
        get
        {
            return this.linkingBackRoom;
        }
    }
    public TinyLightEnum.RoomType Type
    {
        get
        {
            return this.type;
        }
        set
        {
            this.type = value;
        }
    }
    public bool HasCompleted
    {
        get
        {
            return this.hasCompleted;
        }
    }
    public Room(TinyLightEnum.RoomType rType)
    {
        this.type = rType;
        this.linkingRoom = new List<Room>();
        this.linkingBackRoom = new List<Room>();
        this.hasCompleted = false;
    }
    public void SetHasCompleted(bool b)
    {
        this.hasCompleted = b;
        // Finds the drawn object through MapController, so the map must already be drawn;
        // Color(0.7, 0.7, 0.7) keeps alpha at 1.
        MapController.GetGOFromRoom(this).gameObject.GetComponent<UnityEngine.UI.Image>().color=new Color(0.7f,0.7f,0.7f);
    }
}
