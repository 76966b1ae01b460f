/*
 * Generates a random room graph for one level. GetNewBlueprint, the only public entry, creates a
 * fresh instance; its constructor reads the level's parameters from
 * StreamingAssets/GameData/MapData.xml, draws a final count for each room type and calls BuildMap.
 * BuildMap splits the rooms over the roads, fills each road through GetRandomRoom, whose quota
 * counters and per-road locks live in fields, and links rooms along each road. It then adds random
 * forward (green) and backward (yellow) links between roads and appends a last list holding the
 * Start and Boss rooms. Because every counter is an instance field, each map starts from zero.
 */
using System.Linq;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
public class RandomMap
{
    //地图数据
    //总房间数
    private int totalRoomNum;
    //路线条数
    private int roadNum;
    //每条路固定随机数
    private int[] maxRoomNumArray;
    //绿线条数
    private int greenLineNum;
    //黄线条数
    private int yellowLineNum;
    //春天房间上限
    private int maxSpringRoomNum;
    //商店房上限
    private int maxSpecialRoomNum;
    //高级战斗房上限
    private int maxAdvancedBattleRoomNum;
    //春天房间下限
    private int minSpringRoomNum;
    //商店房下限
    private int minSpecialRoomNum;
    //高级战斗房下限
    private int minAdvancedBattleRoomNum;

    //已经拥有的春天数量
    private int havingSpringNum;
    //最终春天数量
    private int finalSpringNum;
    //已经拥有的商店数量
    private int havingSpecialNum;
    //最终商店数量
    private int finalSpecialNum;
    //已经拥有的普通战斗数量
    private int havingNormalBattleNum;
    //最终普通战斗数量
    private int finalNormalBattleNum;
    //已经拥有的高级战斗数量
    private int havingAdvancedBattleNum;
    //最终高级战斗数量
    private int finalAdvancedBattleNum;
    //用于计算某条路的人均春天数量（软锁控制)
    private int roadSpringNum;
    //用于计算某条路的人均商店数量（软锁控制）
    private int roadSpecialNum;
    //人均春天数量
    private int averageSpringNum;
    //人均商店数量
    private int averageSpecialNum;
    //规定春天用完之后房间类型列表移除春天的软锁
    private bool springLock;
    //规定商店用完之后房间类型列表移除商店的软锁
    private bool specialLock;
    //房间类型列表
    private List<TinyLightEnum.RoomType> roomTypeList;
    //蓝图
    private List<List<Room>> mapBluePrint;
    //初始化将读取地图数据
    private RandomMap(TinyLightEnum.MapLevel level)
    {
        // Must run first, since every count below comes from the XML; if the file is missing, all
        // of them stay 0.
        ReadMapData(level);

        //initialize
        this.havingSpringNum = this.havingSpecialNum = this.havingNormalBattleNum = this.havingAdvancedBattleNum = 0;
        //initialize random number
        this.finalSpringNum = UnityEngine.Random.Range(this.minSpringRoomNum, this.maxSpringRoomNum + 1);
        // Random.Range with ints excludes its maximum, hence the +1: a min of 2 and a max of 4
        // gives 2, 3 or 4.
        this.finalSpecialNum = UnityEngine.Random.Range(this.minSpecialRoomNum, this.maxSpecialRoomNum + 1);
        this.finalAdvancedBattleNum = UnityEngine.Random.Range(this.minAdvancedBattleRoomNum, this.maxAdvancedBattleRoomNum + 1);
        // Normal battles take whatever is left. For example, 20 rooms with 3 Spring, 2 Special and
        // 4 Advanced leaves 11.
        this.finalNormalBattleNum = totalRoomNum - this.finalSpringNum - this.finalSpecialNum- this.finalAdvancedBattleNum;

        // All three levels share the same four-type pool. GetRandomRoom removes a type from this
        // list once its quota is met.
        switch (level)
        {
            case TinyLightEnum.MapLevel.Level1:
            case TinyLightEnum.MapLevel.Level2:
            case TinyLightEnum.MapLevel.Level3:
                this.roomTypeList = new List<TinyLightEnum.RoomType>() { TinyLightEnum.RoomType.Spring,
                TinyLightEnum.RoomType.Special,
                TinyLightEnum.RoomType.NormalBattle,
                TinyLightEnum.RoomType.AdvancedBattle
                        };
                break;
            default:
                break;
        }
        mapBluePrint = new List<List<Room>>();
        BuildMap();
    }
    /// <summary>
    /// 完成蓝图
    /// </summary>
    void BuildMap()
    {
        this.maxRoomNumArray = new int[this.roadNum];
        int averageRoomNum = totalRoomNum / roadNum;

        // Per-road caps are rounded up: 3 Springs over 3 roads allows 1 per road, and 4 over 3
        // allows 2.
        this.averageSpringNum=Mathf.CeilToInt((float)this.finalSpringNum / roadNum);
        this.averageSpecialNum=Mathf.CeilToInt((float)this.finalSpecialNum/roadNum);

        this.springLock = false;
        this.specialLock = false;
        //用于储存前面的总和
        int routMaxSum=0;
        //为路线集合中生成数量合适的路线列表
        for (int i = 0; i < this.roadNum; i++)
        {
            this.mapBluePrint.Add(new List<Room>());
            //如果不是最后一条
            if (i != this.roadNum - 1)
            {
                // Every road except the last gets averageRoomNum - 1 to averageRoomNum + 1 rooms,
                // and the last road takes the remainder, so the road sizes always sum to
                // totalRoomNum. Example: 20 rooms over 3 roads gives an average of 6; if the first
                // two roads get 7 and 5, the last gets 8.
                this.maxRoomNumArray[i] = Random.Range(averageRoomNum - 1,averageRoomNum + 2);
                routMaxSum += this.maxRoomNumArray[i];
            }
            else//是最后一条
            {
                this.maxRoomNumArray[i] = totalRoomNum - routMaxSum;
            }
        }
        //为每条路线上生成随机房间,遍历每个路线集合的下的每个路线列表
        foreach (List<Room> tempRoadList in this.mapBluePrint)
        {
            //直到生成指定数量的房间
            while (!(tempRoadList.Count == maxRoomNumArray[mapBluePrint.IndexOf(tempRoadList)]))
            {   
                //每条路最后生成房间都是春天
                Room newRoom = tempRoadList.Count + 1 == maxRoomNumArray[mapBluePrint.IndexOf(tempRoadList)] ? new Room(TinyLightEnum.RoomType.Spring) : GetRandomRoom();
                //头索引号即为类型在系统中的数字
                newRoom.RoadNum = mapBluePrint.IndexOf(tempRoadList);
                // RoadNum is the road's index in the blueprint and RoadIndex is the room's
                // position on it; SearchRoom finds rooms by this pair. The last slot of every road
                // is a Spring created directly, so it bypasses GetRandomRoom's quotas and locks.
                newRoom.RoadIndex = tempRoadList.Count;
                //完成一条路
                tempRoadList.Add(newRoom);
            }
            //重置春天和商店锁
            this.springLock = this.specialLock = false;
            // Clearing the locks and per-road counters gives the next road a fresh Spring and
            // Special allowance, while the level-wide counts carry on.
            this.roadSpecialNum = this.roadSpringNum = 0;
        }
        //绑定路线之间的关系
        foreach (List<Room> traRoom in mapBluePrint)
        {
            // Links each room to the next one on its road. The last room gets its forward link to
            // the Boss further down.
            for (int j = 0; j < traRoom.Count - 1; j++)
            {
                //一条路线上存有连接信息
                 traRoom[j].LinkingRoom.Add(traRoom[j + 1]);

            }
        }
        //用来储存临时的目标列表和序列号
        List<int> greenLineRoadIndex;
        List<int> greenLineRoomIndex;
        List<int> greenTargetRoadIndex;
        List<int> greenTargetRoomIndex;
        //绿线量控制
        greenLineRoadIndex = new List<int>();
        greenLineRoomIndex = new List<int>();
        greenTargetRoadIndex = new List<int>();
        greenTargetRoomIndex = new List<int>();
        // Draws pairs until greenLineNum are stored: a random room, a different road, and a target
        // at the same or a later position on that road. A target at or past the end of the target
        // road is discarded and drawn again. GetNotEqualRandNum needs at least two roads to
        // return.
        while (greenLineRoadIndex.Count != this.greenLineNum)
        {
            //随机生成一条路径
            int currRoadIndex = Random.Range(0, this.roadNum);
            //随机生成一个房间
            int currRoomIndex = Random.Range(0, this.maxRoomNumArray[currRoadIndex]);
            //排除掉当前路线
            int targetRoadIndex = GetNotEqualRandNum(0, this.roadNum, currRoadIndex);
            //从当前目标点后往后生成可能的目标房间
            int targetRoomIndex = Random.Range(currRoomIndex, this.maxRoomNumArray[targetRoadIndex]);
            //目标路线比当前房间短时重新生成
            if (targetRoomIndex >= this.maxRoomNumArray[targetRoadIndex]) continue;
            //储存
            greenLineRoadIndex.Add(currRoadIndex);
            greenLineRoomIndex.Add(currRoomIndex);
            greenTargetRoadIndex.Add(targetRoadIndex);
            greenTargetRoomIndex.Add(targetRoomIndex);

        }
        //生成绿色线路
        for (int i = 0; i < this.greenLineNum; i++)
        {
            //应用绿色线路，注意--房间才是实际存储的对象引用，其已经具有路线之间的关系
            SearchRoom(greenLineRoadIndex[i], greenLineRoomIndex[i]).LinkingRoom.Add(SearchRoom(greenTargetRoadIndex[i], greenTargetRoomIndex[i]));
        }
        //储存临时黄色线路的列表和序列号
        List<int> yellowLineRoadIndex;
        List<int> yellowLineRoomIndex;
        List<int> yellowTargetRoadIndex;
        List<int> yellowTargetRoomIndex;
        //控制黄色线路的数量
        yellowLineRoadIndex = new List<int>();
        yellowLineRoomIndex = new List<int>();
        yellowTargetRoadIndex = new List<int>();
        yellowTargetRoomIndex = new List<int>();
        // Sources start at position 1, and targets come from Range(0, currRoomIndex - 1), which
        // excludes its maximum and gives 0 when both bounds are 0, so a target is always at an
        // earlier position. Example: from position 5 the target is 0 to 3. These links go into
        // LinkingBackRoom, not LinkingRoom.
        while (yellowLineRoadIndex.Count != this.yellowLineNum)
        {
            //随机指定路径
            int currRoadIndex = Random.Range(0, this.roadNum);
            //随机指定房间，第一个房间之下没有房间
            int currRoomIndex = Random.Range(1, this.maxRoomNumArray[currRoadIndex]);
            //排除掉当前路线
            int targetRoadIndex = GetNotEqualRandNum(0, this.roadNum, currRoadIndex);
            //目标房间必须是小于当前房间的
            int targetRoomIndex = Random.Range(0, currRoomIndex - 1);
            //目标路线太短时重新生成
            if (targetRoomIndex >= this.maxRoomNumArray[targetRoadIndex]) continue;
            //储存
            yellowLineRoadIndex.Add(currRoadIndex);
            yellowLineRoomIndex.Add(currRoomIndex);
            yellowTargetRoadIndex.Add(targetRoadIndex);
            yellowTargetRoomIndex.Add(targetRoomIndex);
        }
        //生成反向连接路线
        for (int i = 0; i < this.yellowLineNum; i++)
        {
            //应用黄色线路
            SearchRoom(yellowLineRoadIndex[i], yellowLineRoomIndex[i]).LinkingBackRoom.Add(SearchRoom(yellowTargetRoadIndex[i], yellowTargetRoomIndex[i]));
        }
        //自此，一般情况的连接信息已经生成了

        //生成开始房间，并实现连接到所有路线的第一个房间
        Room startRoom = new Room(TinyLightEnum.RoomType.Start);
        foreach(List<Room> traRoom in mapBluePrint)
        {
            startRoom.LinkingRoom.Add(traRoom[0]);
        }
        //生成Boss房间，并且实现所有路线的最后一个房间指向Boss
        Room bossRoom = new Room(TinyLightEnum.RoomType.Boss);
        // Each road ends with its forced Spring, so every link into the Boss comes from a Spring
        // room. The Start and Boss pair is appended only after all index-based linking, so the
        // passes above see roads only.
        foreach (List<Room> traRoom in mapBluePrint)
        {
            traRoom[traRoom.Count - 1].LinkingRoom.Add(bossRoom);
        }
        //添加两个特殊房间
        mapBluePrint.Add(new List<Room>() { startRoom, bossRoom });
    }
    /// <summary>
    /// Draws types from the pool until one is accepted. Battle types are always accepted, while
    /// Special and Spring are refused while their per-road lock is set, which makes the loop draw
    /// again. Each accepted type raises its level count and is dropped from the pool when that
    /// count reaches its final number.
    /// </summary>
    Room GetRandomRoom()
    {
        bool successGetValue=false;
        //为了防止IDE报错给个初始值
        TinyLightEnum.RoomType result= TinyLightEnum.RoomType.NormalBattle;
        while (!successGetValue)
        {
            //随机到一种房间类型
            result = this.roomTypeList[Random.Range(0, this.roomTypeList.Count)];
            switch (result)
            {
                case TinyLightEnum.RoomType.AdvancedBattle:
                    successGetValue = true;
                    this.havingAdvancedBattleNum++;
                    if (this.havingAdvancedBattleNum == this.finalAdvancedBattleNum)
                    {
                        this.roomTypeList.Remove(TinyLightEnum.RoomType.AdvancedBattle);
                    }
                    break;
                case TinyLightEnum.RoomType.NormalBattle:
                    successGetValue = true;
                    this.havingNormalBattleNum++;
                    if (this.havingNormalBattleNum == this.finalNormalBattleNum)
                    {
                        this.roomTypeList.Remove(TinyLightEnum.RoomType.NormalBattle);
                    }
                    break;
                case TinyLightEnum.RoomType.Special:
                    if (!this.specialLock)
                    {
                        successGetValue = true;
                        this.havingSpecialNum++;
                        this.roadSpecialNum++;
                        // Reaching the per-road cap locks Special for the rest of this road;
                        // BuildMap clears the lock before the next road, and Spring below follows
                        // the same scheme.
                        if (this.roadSpecialNum == this.averageSpecialNum)
                        {
                            this.specialLock = true;
                        }
                        if (this.havingSpecialNum == this.finalSpecialNum)
                        {
                            this.roomTypeList.Remove(TinyLightEnum.RoomType.Special);
                        }
                    }
                    break;
                case TinyLightEnum.RoomType.Spring:
                    if (!springLock)
                    {
                        successGetValue = true;
                        this.havingSpringNum++;
                        this.roadSpringNum++;
                        if (this.roadSpringNum == this.averageSpringNum)
                        {
                            this.springLock= true;
                        }
                        if (this.havingSpringNum == this.finalSpringNum)
                        {
                            this.roomTypeList.Remove(TinyLightEnum.RoomType.Spring);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        return new Room(result);
    }
    /// <summary>
    /// Scans every room for a matching RoadNum and RoadIndex and returns null when none matches.
    /// Start and Boss keep 0 for both values, but they are appended only after every call made
    /// here.
    /// </summary>
    Room SearchRoom(int rNum, int rIndex)
    {
        foreach(List<Room> traRoadList in mapBluePrint)
        {
            foreach(Room traRoom in traRoadList)
            {
                if (traRoom.RoadNum==rNum&&traRoom.RoadIndex==rIndex)
                {
                    return traRoom;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Random.Range excludes end, so with end 3 and notEqual 1 the result is 0 or 2.
    /// </summary>
    int GetNotEqualRandNum(int start,int end,int notEqual)
    {
        int result = 0;
        do
        {
            result = UnityEngine.Random.Range(start, end);
        } while (result == notEqual);
        return result;
    }
    /// <summary>
    /// 更新地图参数
    /// </summary>
    void ReadMapData(TinyLightEnum.MapLevel level)
    {
        //xml最终地址
        string mapXmlTargetPath = Application.streamingAssetsPath + "/GameData/MapData.xml";
        // Reads the Map element's child named after the level, for example Map/Level1, parsing
        // each known element as an int. Unknown elements are ignored, a missing element leaves its
        // field at 0, and int.Parse throws on non-numeric text.
        if (File.Exists(mapXmlTargetPath))
        {
            XmlDocument mapXmlDoc = new XmlDocument();
            // A null resolver keeps the loader from fetching external resources such as DTDs.
            mapXmlDoc.XmlResolver = null;
            mapXmlDoc.Load(mapXmlTargetPath);
            XmlNode mapNode = mapXmlDoc.SelectSingleNode("Map");
            foreach (XmlNode rootNode in mapNode.ChildNodes)
            {
                //目标地图
                if (rootNode.Name == level.ToString())
                {
                    foreach(XmlNode data in rootNode)
                    {
                        if (data.Name.Equals("TotalRoomNum"))
                        {
                            this.totalRoomNum = int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("RoadNum"))
                        {
                            this.roadNum = int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("GreenNum"))
                        {
                            this.greenLineNum= int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("YellowNum"))
                        {
                            this.yellowLineNum= int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("MaxSpringNum"))
                        {
                            this.maxSpringRoomNum= int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("MinSpringNum"))
                        {
                            this.minSpringRoomNum= int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("MaxSpecialNum"))
                        {
                            this.maxSpecialRoomNum= int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("MinSpecialNum"))
                        {
                            this.minSpecialRoomNum = int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("MaxAdvNum"))
                        {
                            this.maxAdvancedBattleRoomNum = int.Parse(data.InnerText);
                        }
                        if (data.Name.Equals("MinAdvNum"))
                        {
                            this.minAdvancedBattleRoomNum = int.Parse(data.InnerText);
                        }
                    }
                    // Stops at the first element that matches the level name.
                    break;
                }                
            }
        }
    }
    public static List<List<Room>> GetNewBlueprint(TinyLightEnum.MapLevel level)
    {
        //创建类实例，执行构造函数
        //获取类的蓝图属性
        return new RandomMap(level).mapBluePrint;
    }
}
