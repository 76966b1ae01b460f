using System.Linq;
using TinyLight.Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TinyLightEnum;

namespace TinyLight.Tests
{
    public class MapAndRoomTests
    {
        const string Ok = "call ConfirmAndMessage/MessagePanel/Button ClickMsgBoxButton", Yes = "call ConfirmAndMessage/ConfirmPanel/ConfirmButton ClickCfmBoxButton",
            Rooms = "MapLevel1/MapPanel/Rooms/", Menu = "MapLevel1/MapPanel/MapMenu/";
        static GamingPlayer P => PlayerInfoHolder.gamingPlayer;
        static string L(ContentLocalKey key) => PlayerInfoHolder.localization.GetContentString(key);
        static GameObject Go(string path) => Host.Lookup(path);
        static string Text(string path) => Go(path).GetComponent<TextMeshProUGUI>().text;
        static bool Front(string canvas) => Go(canvas).GetComponent<Canvas>().sortingOrder == 1 && Go(canvas + "Camera").GetComponent<Camera>().enabled;

        /// <summary>The message box's text (null when none is shown), closed with OK.</summary>
        static string Said(Play play)
        {
            if (!Go("ConfirmAndMessage/MessagePanel").activeSelf) return null;
            string text = Text("ConfirmAndMessage/MessagePanel/Image/MessageText");
            play.Run(Ok);
            return text;
        }
        static string Asked() => Go("ConfirmAndMessage/ConfirmPanel").activeSelf ? Text("ConfirmAndMessage/ConfirmPanel/Image/ConfirmText") : null;
        static string Click(Play play, Room room) { play.Run("call " + Rooms + MapController.GetGOFromRoom(room).name + " ClickRoom"); return Said(play); }
        static Room Other(Room room) => MapController.GetMapLevel1Dic().Keys.First(r => r != room && r.Type != RoomType.Start && !room.LinkingRoom.Contains(r) && !room.LinkingBackRoom.Contains(r));

        /// <summary>A new run whose map links a room of that type to Start, entered; the run is given up and the cave entered again until one does.</summary>
        static Play Into(RoomType type)
        {
            UnityEngine.Random.InitState(3);
            var play = new Play().NewPlayer().IntoCave();
            while (!play.Enter(type)) play.Run("call " + Menu + "GiveUpButton GiveUp", Yes, "enter Player Cave", "key F", Yes);
            return play;
        }
        static void Win(Play play)
        {
            play.Run("call BuffDebuffWatcher TestButton", "call BattleRoom/Panel/ResultPanelWin/Button ButtonClick_WinPanel");
            while (Go("LightGraceProvider/Panel").activeSelf) play.Run("call LightGraceProvider/Panel/List/0 Click");
        }

        [Fact]
        public void EnteringTheCaveDrawsTheMapWithThePlayerOnStart()
        {
            new Play().NewPlayer().IntoCave();
            var dic = MapController.GetMapLevel1Dic();
            Assert.Equal(14, dic.Count);
            Assert.Equal(14, Go(Rooms.TrimEnd('/')).transform.childCount - 1);
            string lines = "";
            foreach (var (room, go) in dic)
            {
                Assert.Equal(room.Type is RoomType.Start or RoomType.Boss ? room.Type.ToString() : $"{room.Type}-{room.RoadNum}-{room.RoadIndex}", go.name);
                Assert.Equal("Room_" + room.Type, go.GetComponent<Image>().sprite.name);
                foreach (Room r in room.LinkingRoom.Where(r => r != null))
                    lines += room.Type == RoomType.Start || r.Type == RoomType.Boss || r.RoadNum == room.RoadNum ? "Line_Normal," : "Line_RandomForward,";
                lines += string.Concat(room.LinkingBackRoom.Where(r => r != null).Select(r => "Line_RandomBack,"));
            }
            Transform drawn = Go("MapLevel1/MapPanel/ScriptLines").transform;
            Assert.Equal(lines, string.Concat(Enumerable.Range(0, drawn.childCount).Select(i => drawn.GetChild(i).GetComponent<Image>().sprite.name + ",")));
            Transform icon = Go("PlayerIcon").transform;
            Assert.Same(Go(Rooms.TrimEnd('/')).transform, icon.parent);
            Assert.Equal(Go(Rooms + "Start").transform.localPosition + new Vector3(0, 30, 0), icon.localPosition);
            Assert.Equal(RoomType.Start, P.CurrRoom.Type);
        }

        [Fact]
        public void EachRoadEndsInASpringAndHoldsItsShareOfSpecialRooms()
        {
            for (int seed = 0; seed < 200; seed++)
            {
                UnityEngine.Random.InitState(seed);
                var map = RandomMap.GetNewBlueprint(MapLevel.Level1);
                Assert.Equal(12, map.Take(3).Sum(road => road.Count));
                Assert.Equal(new[] { RoomType.Start, RoomType.Boss }, map[3].Select(r => r.Type));
                Assert.All(map.Take(3), road => Assert.Equal(RoomType.Spring, road.Last().Type));
                Assert.All(map.Take(3), road => Assert.True(road.Count(r => r.Type == RoomType.Special) <= 1));
            }
        }

        [Fact]
        public void ClickingRoomsFollowsTheMapRules()
        {
            var play = Into(RoomType.NormalBattle);
            Room battle = P.CurrRoom, start = MapController.GetRoomFromGO(Go(Rooms + "Start")), next = battle.LinkingRoom[0];
            Assert.True(Front("BattleRoom") && !Front("MapLevel1"));
            Assert.Equal(L(ContentLocalKey.Map_Current), Click(play, battle));
            Assert.Equal(string.Format(L(ContentLocalKey.Map_Start), "\n"), Click(play, start));
            Assert.Equal(L(ContentLocalKey.Map_CannotGo), Click(play, Other(battle)));
            play.Run("call BattleRoom/Panel/SeeMap SeeMap");
            Assert.True(Front("MapLevel1") && !Front("BattleRoom") && Go("MapLevel1/MapPanel/BackToRoom").activeSelf);
            Assert.Equal(L(ContentLocalKey.Map_GoAtherComplete), Click(play, next));
            play.Run("call MapLevel1/MapPanel/BackToRoom BackToRoom");
            Assert.True(Front("BattleRoom") && !Front("MapLevel1") && !Go("MapLevel1/MapPanel/BackToRoom").activeSelf);
            Win(play);
            Assert.True(Front("MapLevel1"));
            Assert.Equal(L(ContentLocalKey.Map_CompletedAndGo), Click(play, battle));
            Click(play, next);
            Assert.Same(next, P.CurrRoom);
            Assert.Equal(MapController.GetGOFromRoom(next).transform.localPosition + new Vector3(0, 30, 0), Go("PlayerIcon").transform.localPosition);
            Assert.Equal(L(ContentLocalKey.Map_Completed), Click(play, battle));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(999, true)]
        public void ABackRoomCostsTwentyFiveFragments(int fragments, bool enters)
        {
            var play = new Play().NewPlayer().IntoCave();
            Room back = Other(P.CurrRoom), start = P.CurrRoom;
            start.LinkingBackRoom.Add(back);
            if (fragments > 0) play.Run("call " + Menu + "TestButton TestButton");
            Assert.Null(Click(play, back));
            Assert.Equal(L(ContentLocalKey.Map_BackRoomAsk), Asked());
            play.Run(Yes);
            Assert.Equal(enters ? null : L(ContentLocalKey.Map_BackRoomNotEnough), Said(play));
            Assert.Same(enters ? back : start, P.CurrRoom);
            Assert.Equal(enters ? fragments - 25 : 0, P.InGameGold);
        }

        [Fact]
        public void GivingUpLeavesTheCave()
        {
            var play = new Play().NewPlayer().IntoCave();
            play.Run("call " + Menu + "GiveUpButton GiveUp");
            Assert.Equal(L(ContentLocalKey.Map_Quit), Asked());
            play.Run(Yes);
            Assert.Equal(new Vector3(-0.83f, 2.6f, 0), Go("Player").transform.localPosition);
        }

        [Fact]
        public void TheCornerBoxAndDetailPanelsShowTheRun()
        {
            var play = new Play().NewPlayer().IntoCave();
            string Box(string part) => Text("MapLevel1/MapPanel/CornerInfoBox/" + part + "/text");
            Assert.Equal(new[] { "100.0%", "60.0%", "0", "0.0%" }, new[] { Box("Health"), Box("LightValue"), Box("InGameGold"), Box("Exp") });
            play.Run("call " + Menu + "TestButton TestButton");
            Assert.Equal("999", Text("SpringRoom/CornerInfoBox/InGameGold/text"));
            play.Run("call MapLevel1/MapPanel/PlayerDetails SetActive true", "call MapLevel1/MapPanel/PlayerDetails RefreshPlayerDetails");
            Assert.StartsWith($"1\n{P.BasicATK}\n{P.BasicMaxHp}\n", Text("MapLevel1/MapPanel/PlayerDetails/PBS/Value"));
            P.LightGraceMng.AddLightGrace(new LightGrace(LightGraceType.DealDmgUp, LightGraceLevel.two));
            P.LightGraceMng.AddLightGrace(new LightGrace(LightGraceType.SkillHeal, LightGraceLevel.one));
            play.Run("call MapLevel1/MapPanel/LightGraceDetails SetActive true", "call MapLevel1/MapPanel/LightGraceDetails RefreshLightGraceDetails");
            var grace = P.LightGraceMng.GetLightGrace(LightGraceType.DealDmgUp);
            Assert.Contains(grace.GetName() + " - " + grace.GetLevel(), play.Show("MapLevel1/MapPanel/LightGraceDetails"));
            Assert.Equal(2, Go("MapLevel1/MapPanel/LightGraceDetails/Viewport/Content").transform.childCount);
        }
    }
}
