/*
 * Draws a generated room map into the UI. LoadMap takes a Level1 blueprint from RandomMap, which
 * is a list of roads whose last entry holds only the Start and Boss rooms, and passes it to
 * DrawMap. DrawMap clones the Room prefab for each room under the level's Rooms panel, places it
 * at a random point inside its own cell and records each Room-to-object pair in the dictionary
 * from MapController. A second pass over that dictionary then sets sprites and calls GenerateLine
 * for each link, so both end objects already exist. GenerateLine stretches and rotates a LinkLine
 * prefab between two rooms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// Used by index: 0, 7 and 8 are the Normal, RandomForward and RandomBack line sprites, and 1
    /// to 6 are the Spring, Special, AdvancedBattle, NormalBattle, Start and Boss room sprites, so
    /// at least nine entries are needed.
    /// </summary>
    public Sprite[] sprites;
    List<List<Room>> blueprint = null;
    void LoadMap()
    {
        blueprint = RandomMap.GetNewBlueprint(TinyLightEnum.MapLevel.Level1);
        DrawMap(blueprint, TinyLightEnum.MapLevel.Level1);
    }
    /// <summary>
    /// 根据蓝图绘制地图
    /// </summary>
    void DrawMap(List<List<Room>> blueprint, TinyLightEnum.MapLevel maplevel)
    {
        Transform levelPanel=null;
        Dictionary<Room, GameObject> dic = null;
        switch (maplevel)
        {
            case TinyLightEnum.MapLevel.Level1:
                levelPanel = GameObject.Find("MapLevel1").transform.Find("MapPanel/Rooms");
                dic = MapController.GetMapLevel1Dic();
                break;
            case TinyLightEnum.MapLevel.Level2:
                break;
            case TinyLightEnum.MapLevel.Level3:
                break;
        }
            GameObject roomPrefab = Resources.Load("Prefabs/Room")as GameObject;
            //间隔长度，用于作为x方向绘制的范围限制
            float roadGap = 350f / (blueprint.Count - 1);
            //间隔长度的宽度
            float roadWidth = roadGap * 0.2f;
            //遍历蓝图的每一条列表
            foreach (List<Room> tempRoadRoomList in blueprint)
            {
                //临时获取当前间隔
                int currPath = blueprint.IndexOf(tempRoadRoomList);
                //如果不是Boss层
                if (blueprint.IndexOf(tempRoadRoomList) != blueprint.Count - 1)
                {
                    //单间隔长度，用于作为y方向绘制的范围限制
                    float singleGap = 600f / tempRoadRoomList.Count;
                    //单间隔长度的宽度
                    float singleWidth = singleGap * 0.3f;
                    //遍历间隔列表上的该间隔列表
                    foreach (Room tempRoom in tempRoadRoomList)
                    {
                        //临时获取当前单间隔
                        int currItemIndex = tempRoadRoomList.IndexOf(tempRoom);
                        // Roads stack along y, with 350 units split into one band per road (Count
                        // less the Start/Boss list), and only the middle 60% of each band is used.
                        // The rooms of a road split 600 units along x, and only the middle 40% of
                        // each cell is used, so cells never overlap. Example with three roads:
                        // roadGap is about 116.7, so road 1 gets a y from 190 to 260. On a road of
                        // five rooms singleGap is 120, so room 2 gets an x from 376 to 424.
                        GameObject roomRes = GameObject.Instantiate(roomPrefab, levelPanel);
                        // Named Type-RoadNum-RoadIndex, for example NormalBattle-1-2; only Start
                        // and Boss are named by their type alone.
                        roomRes.name = string.Format("{0}-{1}-{2}",tempRoom.Type.ToString(), tempRoom.RoadNum, tempRoom.RoadIndex);
                        //x随机值
                        float x = UnityEngine.Random.Range(100f + singleGap * currItemIndex + singleWidth, 100f + singleGap * (currItemIndex + 1) - singleWidth);
                        //y随机值
                        float y = UnityEngine.Random.Range(50f + roadGap * currPath + roadWidth, 50f + roadGap * (currPath + 1) - roadWidth);
                        //应用
                        roomRes.transform.localPosition = new Vector2(x, y);
                        //添加进字典
                        dic.Add(tempRoom, roomRes);                    
                    }
                }
                else
                {
                    //如果是Boss层，则遍历间隔列表上的该间隔列表，此时只有两个元素
                    foreach (Room tempRoom in tempRoadRoomList)
                    {
                        // Start and Boss share a y from 200 to 250. Start goes at an x from 25 to
                        // 75 and Boss at 725 to 775, outside the 100 to 700 span of the road
                        // cells.
                        GameObject roomRes = GameObject.Instantiate(roomPrefab, levelPanel);
                    //两个间隔皆可用y方向
                    float y = UnityEngine.Random.Range(200f, 250f);
                    // This gives the Boss object the name Boss, which the link pass below checks
                    // for.
                    roomRes.name = string.Format("{0}",tempRoom.Type.ToString());
                        //开始房间
                        if (tempRoom.Type == TinyLightEnum.RoomType.Start)
                        {
                            //x方向
                            float x = UnityEngine.Random.Range(25f, 75f);
                            //应用
                            roomRes.transform.localPosition = new Vector2(x, y);
                        }
                        //Boss房间
                        else if (tempRoom.Type == TinyLightEnum.RoomType.Boss)
                        {
                        //x方向
                        float x = UnityEngine.Random.Range(725f,775f);
                        //应用
                        roomRes.transform.localPosition = new Vector2(x, y);
                        }
                        //添加进字典
                        dic.Add(tempRoom, roomRes);
                    }
                }
            }
        Debug.Log("Dic total: " + dic.Count.ToString());
        // Runs after every room is registered, so each link target can be looked up. Each entry in
        // a room's link lists yields one line, drawn starting from that room.
        foreach(var kvp  in dic)
        {
            //房间着色
            switch (kvp.Key.Type)
            {
                case TinyLightEnum.RoomType.Spring:
                    kvp.Value.GetComponent<Image>().sprite = sprites[1];
                    break;
                case TinyLightEnum.RoomType.Special:
                    kvp.Value.GetComponent<Image>().sprite = sprites[2];
                    break;
                case TinyLightEnum.RoomType.AdvancedBattle:
                    kvp.Value.GetComponent<Image>().sprite = sprites[3];
                    break;
                case TinyLightEnum.RoomType.NormalBattle:
                    kvp.Value.GetComponent<Image>().sprite = sprites[4];
                    break;
                case TinyLightEnum.RoomType.Start:
                    kvp.Value.GetComponent<Image>().sprite = sprites[5];
                    break;
                case TinyLightEnum.RoomType.Boss:
                    kvp.Value.GetComponent<Image>().sprite = sprites[6];
                    break;
                default:
                    break;
            }
            //如果该房间有连接房间(起始房间未赋值)
            if (kvp.Key.LinkingRoom.Count != 0)
            {
                    // Forward links are the next room on the same road, the green cross-road links
                    // and, for Start, the first room of each road.
                    foreach (Room r in kvp.Key.LinkingRoom)
                    {
                        if (r != null)
                        {
                        GameObject value = null;
                            dic.TryGetValue(r, out value);
                        // Links from Start, links into Boss and links along one road get the plain
                        // sprite; any other forward link crosses roads and gets RandomForward.
                        // Example: a link from road 0 index 2 to road 1 index 3 has a differing
                        // RoadNum, so it takes the RandomForward branch.
                        if (kvp.Key.Type==TinyLightEnum.RoomType.Start|| value.name == "Boss" || r.RoadNum==kvp.Key.RoadNum)
                        {
                            GenerateLine(kvp.Value, value, TinyLightEnum.LinkLineType.Normal);
                        }
                        else
                        {
                            GenerateLine(kvp.Value, value, TinyLightEnum.LinkLineType.RandomForward);
                        }                        
                        }
                    }
            }
            //如果该房间有反向路线(一层基本无反向路线)
            if (kvp.Key.LinkingBackRoom.Count != 0)
            {
                // Back links come from RandomMap's yellow pass and always point to an earlier
                // position on another road.
                foreach (Room r in kvp.Key.LinkingBackRoom)
                {
                    if (r != null)
                    {
                        GameObject value = null;
                        dic.TryGetValue(r, out value);
                        GenerateLine(kvp.Value, value, TinyLightEnum.LinkLineType.RandomBack);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 生成房间之间的线
    /// </summary>
    void GenerateLine(GameObject startRoom, GameObject endRoom, TinyLightEnum.LinkLineType lineType)
    {
        // Lines go under the ScriptLines sibling of the Rooms panel, which is MapPanel/ScriptLines
        // for Level1.
        Transform linkPanel = startRoom.transform.parent.parent.Find("ScriptLines");
        //直线图固定为LinkLine.png,用变量写得好看点
        GameObject result = GameObject.Instantiate(Resources.Load("Prefabs/LinkLine")as GameObject, linkPanel);
        switch (lineType)
        {
            case TinyLightEnum.LinkLineType.Normal:
                result.GetComponent<Image>().sprite = sprites[0];
                break;
            case TinyLightEnum.LinkLineType.RandomForward:
                result.GetComponent<Image>().sprite = sprites[7];
                break;
            case TinyLightEnum.LinkLineType.RandomBack:
                result.GetComponent<Image>().sprite = sprites[8];
                break;
            default:
                break;
        }
        //获得RectTransform组件
        RectTransform rectTransform = result.GetComponent<RectTransform>();
        //应用起始物体的父物体，且放在起始物体的位置本身
        rectTransform.localPosition = startRoom.transform.localPosition;
        // Works on absolute differences and picks the quadrant from the signs of dy and dx, giving
        // the same rotation as atan2(dy, dx) in degrees. Examples: an end 100 right and 50 up
        // gives about 26.6; an end 100 left and 100 down gives -(180 - 45) = -135. Straight up has
        // dx 0, so absY/absX is infinite, Atan returns 90 and the dx <= 0 branch gives 180 - 90 =
        // 90.
        float absX = Mathf.Abs(endRoom.transform.localPosition.x - startRoom.transform.localPosition.x);
        float absY = Mathf.Abs(endRoom.transform.localPosition.y - startRoom.transform.localPosition.y);
        float angle = 0;
        //若y2-y1<0且x2-x1<0则角度为负时转为180+|-tan(absY/absX)|
        if (endRoom.transform.localPosition.y - startRoom.transform.localPosition.y <= 0)
        {
            if (endRoom.transform.localPosition.x - startRoom.transform.localPosition.x <= 0)
            {
                angle = -(180 - Mathf.Atan(absY / absX) * Mathf.Rad2Deg);
            }
            else
            {
                angle = -(Mathf.Atan(absY / absX) * Mathf.Rad2Deg);
            }
        }
        //若y2-y1>=0且x2-x1<0则角度为正时转为180-Atan(absY/absX)
        else if (endRoom.transform.localPosition.x - startRoom.transform.localPosition.x <= 0)
        {
            angle = 180 - Mathf.Atan(absY / absX) * Mathf.Rad2Deg;
        }
        //常规条件
        else
        {
            angle = Mathf.Atan(absY / absX) * Mathf.Rad2Deg;
        }
        //应用旋转的角度
        result.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);//forward指过父节点中心点，垂直于其的方向（x,y,z为当前父节点中心所指的上下左右另外三个方向）=(0,0,1)
        //应用勾股定理计算长度
        float length = Mathf.Sqrt(absY * absY + absX * absX);
        //应用形变
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, length);
        // Width is the distance between the two centres, for example about 111.8 for offsets of
        // 100 and 50, and height is fixed at 10.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 10);

    }
}
