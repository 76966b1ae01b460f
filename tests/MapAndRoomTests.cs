/*
 * Drives the map and room screens through a Play's text commands and checks what follows in the
 * scene and in PlayerInfoHolder.gamingPlayer. The helpers find objects by path, read texts, tell
 * which canvases are in front, click rooms, and read or close the message box. Into and Reveal
 * seed Random, then repeat runs or room plans until the wanted room or item comes up. The tests
 * cover how the map is drawn, the click rules, the fragment cost of back rooms, the info panels,
 * the spring, and the special room's box, mini spring and weapon battle.
 */
using System.Linq;
using TinyLight.Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TinyLightEnum;
using static TinyLightEnum.ContentLocalKey;

namespace TinyLight.Tests
{
    public class MapAndRoomTests
    {
        /// <summary>
        /// Commands have the form "call &lt;object path&gt; &lt;method&gt;". Yes confirms the
        /// confirm panel, Pick clicks the first entry of the light grace list, GiveUp presses the
        /// map menu's give-up button and Test presses its test button.
        /// </summary>
        const string M = "MapLevel1/MapPanel/", Rooms = M + "Rooms", G = "LightGraceProvider/Panel", Opt = "SpringRoom/Options/Option", Test = "call " + M + "MapMenu/TestButton TestButton",
            Yes = "call ConfirmAndMessage/ConfirmPanel/ConfirmButton ClickCfmBoxButton", Pick = "call " + G + "/List/0 Click", GiveUp = "call " + M + "MapMenu/GiveUpButton GiveUp";
        static GamingPlayer P => PlayerInfoHolder.gamingPlayer;
        static SpecialRoomPlan Plan => SpecialRoomFunction.currentPlan;
        /// <summary>
        /// Reads the key in whichever language is current, so the expected texts follow a language
        /// switch.
        /// </summary>
        static string L(ContentLocalKey key, params object[] args) => string.Format(PlayerInfoHolder.localization.GetContentString(key), args);
        static GameObject Go(string path) => Host.Lookup(path);
        static bool On(string path) => Go(path).activeSelf;
        static string Text(string path) => Go(path).GetComponent<TextMeshProUGUI>().text;
        /// <summary>The canvases in front, their cameras on.</summary>
        static string Front => string.Join(",", new[] { "MapLevel1", "BattleRoom", "SpringRoom", "SpecialRoom" }.Where(c => Go(c).GetComponent<Canvas>().sortingOrder == 1 && Go(c + "Camera").GetComponent<Camera>().enabled));
        /// <summary>
        /// True only when the map is the sole canvas in front and the current room is completed.
        /// </summary>
        static bool Done => Front == "MapLevel1" && P.CurrRoom.HasCompleted;
        /// <summary>
        /// The player icon is expected 30 units above its room's object, in local space.
        /// </summary>
        static Vector3 Above(Room room) => MapController.GetGOFromRoom(room).transform.localPosition + new Vector3(0, 30, 0);

        /// <summary>The message box's text (null when none is shown), closed with OK.</summary>
        static string Said(Play play)
        {
            // Returns null without clicking anything when no message is shown, so Click yields
            // null when a click moved the player or opened the confirm panel.
            if (!On("ConfirmAndMessage/MessagePanel")) return null;
            string text = Text("ConfirmAndMessage/MessagePanel/Image/MessageText");
            play.Run("call ConfirmAndMessage/MessagePanel/Button ClickMsgBoxButton");
            return text;
        }
        /// <summary>
        /// Only reads the question; the caller answers it, usually with Yes.
        /// </summary>
        static string Asked() => On("ConfirmAndMessage/ConfirmPanel") ? Text("ConfirmAndMessage/ConfirmPanel/Image/ConfirmText") : null;
        /// <summary>
        /// Rooms are clicked by their object's name under Rooms, which is how the map names them.
        /// </summary>
        static string Click(Play play, Room room) { play.Run($"call {Rooms}/{MapController.GetGOFromRoom(room).name} ClickRoom"); return Said(play); }
        /// <summary>
        /// Finds the first non-Start room not linked to the given room in either direction. First
        /// throws InvalidOperationException if no such room exists.
        /// </summary>
        static Room Other(Room room) => MapController.GetMapLevel1Dic().Keys.First(r => r != room && r.Type != RoomType.Start && !room.LinkingRoom.Contains(r) && !room.LinkingBackRoom.Contains(r));

        /// <summary>A new run whose map links a room of that type to Start, entered; the run is given up and the cave entered again until one does.</summary>
        static Play Into(RoomType type)
        {
            // A fixed seed makes the same sequence of maps come up on every run.
            UnityEngine.Random.InitState(3);
            var play = new Play().NewPlayer().IntoCave();
            while (!play.Enter(type)) play.Run(GiveUp, Yes, "enter Player Cave", "key F", Yes);
            return play;
        }
        /// <summary>The special room planned again by the menu's test button until it holds that item, then the fog cleared.</summary>
        static Play Reveal(ItemInFog item, SpecialBattleType battle = default)
        {
            var play = Into(RoomType.Special);
            while (Plan.CurrItem != item || Plan.SelectedBattleType != battle) play.Run("call SpecialRoom/SeeMap SeeMap", Test, "call " + M + "BackToRoom BackToRoom");
            play.Run("call SpecialRoom/Fog ClickFog");
            return play;
        }

        [Fact]
        public void EnteringTheCaveDrawsTheMapWithThePlayerOnStart()
        {
            new Play().NewPlayer().IntoCave();
            var dic = MapController.GetMapLevel1Dic();
            // 15 children: the 14 rooms of a level-1 blueprint plus the player icon, which is
            // parented here as checked below.
            Assert.Equal(15, Go(Rooms).transform.childCount);
            string lines = "";
            foreach (var (room, go) in dic)
            {
                // Start and Boss are named by type alone; any other room by type, road number and
                // road index, as "Spring-2-3".
                Assert.Equal(room.Type is RoomType.Start or RoomType.Boss ? room.Type.ToString() : $"{room.Type}-{room.RoadNum}-{room.RoadIndex}", go.name);
                Assert.Equal("Room_" + room.Type, go.GetComponent<Image>().sprite.name);
                foreach (Room r in room.LinkingRoom.Where(r => r != null))
                    lines += room.Type == RoomType.Start || r.Type == RoomType.Boss || r.RoadNum == room.RoadNum ? "Line_Normal," : "Line_RandomForward,";
                lines += string.Concat(room.LinkingBackRoom.Where(r => r != null).Select(r => "Line_RandomBack,"));
            }
            Transform drawn = Go(M + "ScriptLines").transform;
            // The drawn lines are compared in order, so they must be created in the dictionary's
            // room order, forward links before back links.
            Assert.Equal(lines, string.Concat(Enumerable.Range(0, drawn.childCount).Select(i => drawn.GetChild(i).GetComponent<Image>().sprite.name + ",")));
            Assert.Same(Go(Rooms).transform, Go("PlayerIcon").transform.parent);
            Assert.Equal(RoomType.Start, P.CurrRoom.Type);
            Assert.Equal(Above(P.CurrRoom), Go("PlayerIcon").transform.localPosition);
        }

        [Fact]
        public void ClickingRoomsFollowsTheMapRules()
        {
            // The battle room entered is linked to Start, and next is its first forward link.
            var play = Into(RoomType.NormalBattle);
            Room battle = P.CurrRoom, next = battle.LinkingRoom[0];
            Assert.Equal("BattleRoom", Front);
            play.Run("call BattleRoom/Panel/SeeMap SeeMap");
            Assert.True(Front == "MapLevel1" && On(M + "BackToRoom"));
            // Each case has its own message: the current room, Start, an unlinked room, and a
            // linked room while the current one is unfinished.
            Assert.Equal(L(Map_Current), Click(play, battle));
            Assert.Equal(L(Map_Start, "\n"), Click(play, MapController.GetRoomFromGO(Go(Rooms + "/Start"))));
            Assert.Equal(L(Map_CannotGo), Click(play, Other(battle)));
            Assert.Equal(L(Map_GoAtherComplete), Click(play, next));
            play.Run("call " + M + "BackToRoom BackToRoom");
            Assert.True(Front == "BattleRoom" && !On(M + "BackToRoom"));
            // The watcher's test button wins the battle, then the win panel is closed and the
            // first offered grace picked, which brings the map back.
            play.Run("call BuffDebuffWatcher TestButton", "call BattleRoom/Panel/ResultPanelWin/Button ButtonClick_WinPanel", Pick);
            Assert.Equal("MapLevel1", Front);
            // Once the room is completed, clicking it says so, and a linked room can be entered.
            Assert.Equal(L(Map_CompletedAndGo), Click(play, battle));
            Click(play, next);
            Assert.Same(next, P.CurrRoom);
            Assert.Equal(Above(next), Go("PlayerIcon").transform.localPosition);
            // The spring and special canvases keep their SeeMap button at the top, while the
            // battle room keeps it under Panel.
            play.Run("call " + (next.Type == RoomType.Spring ? "SpringRoom" : next.Type == RoomType.Special ? "SpecialRoom" : "BattleRoom/Panel") + "/SeeMap SeeMap");
            Assert.Equal(L(Map_Completed), Click(play, battle));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(999, true)]
        public void ABackRoomCostsTwentyFiveFragments(int fragments, bool enters)
        {
            // Starts on Start with nothing entered, so the back link below is the only way into
            // that room.
            var play = new Play().NewPlayer().IntoCave();
            Room start = P.CurrRoom, back = Other(start);
            // An unlinked room added as a back link makes the click ask for the fragment cost
            // instead of refusing.
            start.LinkingBackRoom.Add(back);
            P.AddInGameGold(fragments);
            Assert.Null(Click(play, back));
            Assert.Equal(L(Map_BackRoomAsk), Asked());
            play.Run(Yes);
            Assert.Equal(enters ? null : L(Map_BackRoomNotEnough), Said(play));
            Assert.Same(enters ? back : start, P.CurrRoom);
            // With 999 fragments entering leaves 974; with 0 nothing is taken and the player stays
            // on Start.
            Assert.Equal(enters ? fragments - 25 : 0, P.InGameGold);
        }

        [Fact]
        public void TheCornerBoxAndDetailPanelsShowTheRunUntilItIsGivenUp()
        {
            var play = new Play().NewPlayer().IntoCave();
            // A new player's corner box reads health, light value, fragments and experience in
            // this order.
            Assert.Equal("100.0% 60.0% 0 0.0%", string.Join(" ", new[] { "Health", "LightValue", "InGameGold", "Exp" }.Select(part => Text(M + "CornerInfoBox/" + part + "/text"))));
            play.Run(Test);
            // After the test button, the spring room's corner box also reads 999.
            Assert.Equal("999", Text("SpringRoom/CornerInfoBox/InGameGold/text"));
            play.Run("call " + M + "PlayerDetails SetActive true", "call " + M + "PlayerDetails RefreshPlayerDetails");
            // The player details begin with level 1, then base attack and base max HP, one per
            // line.
            Assert.StartsWith($"1\n{P.BasicATK}\n{P.BasicMaxHp}\n", Text(M + "PlayerDetails/PBS/Value"));
            P.LightGraceMng.AddLightGrace(new LightGrace(LightGraceType.DealDmgUp, LightGraceLevel.two));
            P.LightGraceMng.AddLightGrace(new LightGrace(LightGraceType.SkillHeal, LightGraceLevel.one));
            play.Run("call " + M + "LightGraceDetails SetActive true", "call " + M + "LightGraceDetails RefreshLightGraceDetails");
            var grace = P.LightGraceMng.GetLightGrace(LightGraceType.DealDmgUp);
            // Each grace is listed as name, dash, level; two graces give two entries.
            Assert.Contains(grace.GetName() + " - " + grace.GetLevel(), play.Show(M + "LightGraceDetails"));
            Assert.Equal(2, Go(M + "LightGraceDetails/Viewport/Content").transform.childCount);
            play.Run(GiveUp);
            Assert.Equal(L(Map_Quit), Asked());
            play.Run(Yes);
            // Confirming the give-up puts the player object back at this fixed local position.
            Assert.Equal(new Vector3(-0.83f, 2.6f, 0), Go("Player").transform.localPosition);
        }

        [Fact]
        public void TheSpringSellsThreeBlessingsOnce()
        {
            var play = Into(RoomType.Spring);
            play.Run($"call {Opt}1 ClickOption1");
            // Without fragments, the first option is refused.
            Assert.Equal(L(SpringRoomNotEnough), Said(play));
            P.AddInGameGold(999);
            P.SetCurrHp(50);
            play.Run($"call {Opt}1 ClickOption1");
            // Heals 30% of max HP, rounded up: at 100 max HP, 50 becomes 80.
            Assert.Equal(50 + Mathf.CeilToInt(P.GetMaxHp() * 0.3f), P.CurrHp);
            // Each option shows this message once it has been used.
            Assert.Equal(L(SpringRoomPowerGone), Said(play));
            play.Run($"call {Opt}2 ClickOption2");
            Assert.Equal(L(SpringRoomPowerGone), Said(play));
            // The second option offers five light graces, and one is picked.
            Assert.Equal(5, Go(G + "/List").transform.childCount);
            play.Run(Pick);
            Assert.Single(P.LightGraceMng.GetLightGraceList());
            foreach (var key in new[] { UILocalKey.Spr_O3M1_1, UILocalKey.Spr_O3M1_2, UILocalKey.Spr_O3M1_3 })
            {
                // The third option's description changes with each use, so it is hovered and read
                // before every click.
                play.Run($"hover {Opt}3");
                Assert.Equal(PlayerInfoHolder.localization.GetUIString(key), Text("SpringRoom/Options/Description/Text"));
                play.Run($"leave {Opt}3", $"call {Opt}3 ClickOption3");
            }
            // The options cost 75 and 100, and the third costs 30, 60 and 90 on its three uses:
            // 999 leaves 644.
            Assert.Equal(999 - 75 - 100 - 30 - 60 - 90, P.InGameGold);
            Assert.Equal(L(SpringRoomPowerGone), Said(play));
            Assert.False(On(Opt + 1) || On(Opt + 2) || On(Opt + 3) || On("SpringRoom/Options/Description"));
            // a language switch from the map's menu writes the titles again but keeps the spent options
            play.Run("call SpringRoom/SeeMap SeeMap", "call " + M + "MapMenu/SettingsButton OpenSettingsPanel", "input Settings/Panel/Ch true", "call Settings/Panel/Ch ClickLanguageToggle",
                "call Settings/Panel/ConfirmButton ClickConfirmButton", "call " + M + "BackToRoom BackToRoom");
            // Two script texts remain after the switch, now in Chinese, and the spent first option
            // stays hidden.
            Assert.Equal((LocalLanguage.Ch, 2), (PlayerInfoHolder.localization.CurrentLanguage, Go("SpringRoom/ScriptTexts").transform.childCount));
            Assert.Equal(L(SpringRoomTitle1), Text("SpringRoom/ScriptTexts/Text_Appear(Clone)"));
            Assert.False(On(Opt + 1));
            // another spring, entered by a back room, offers all again
            play.Run("call SpringRoom/LeaveNow GiveUp", Yes);
            Room spring = MapController.GetMapLevel1Dic().Keys.First(r => r.Type == RoomType.Spring && !r.HasCompleted);
            P.CurrRoom.LinkingBackRoom.Add(spring);
            Click(play, spring);
            play.Run(Yes);
            Assert.True(On(Opt + 1) && On(Opt + 2) && On(Opt + 3) && SpringRoomFunction.GetCurrOption3ClickNum() == 0);
        }

        [Theory]
        [InlineData(RoomType.Spring, "SpringRoom")]
        [InlineData(RoomType.Special, "SpecialRoom")]
        public void LeavingASpringOrSpecialRoomAsksFirst(RoomType type, string canvas)
        {
            var play = Into(type);
            Room room = P.CurrRoom;
            play.Run("call " + canvas + "/SeeMap SeeMap");
            // Any room click from these rooms asks before leaving.
            Click(play, room.LinkingRoom[0]);
            Assert.Equal(L(BoxQuit), Asked());
            play.Run(Yes);
            // Confirming completes the room and shows the map, but the player stays in the room
            // until another click.
            Assert.True(Done && P.CurrRoom == room);
        }

        [Fact]
        public void TheBoxTakesRisingOffersUntilItOpens()
        {
            var play = Reveal(ItemInFog.Box);
            // Adding the negative of the balance brings fragments to 0.
            P.AddInGameGold(-P.InGameGold);
            play.Run("call SpecialRoom/BoxOption/Option1 Box");
            Assert.Equal(L(BoxNotEnough), Said(play));
            P.AddInGameGold(999);
            for (int i = 0; !On(G); i++)
            {
                // Offer i costs 25 + 5i and shows 20(i + 1). From the fourth offer on a second
                // line appears, with 8 at i = 3 and 15 after. For example, i = 3 costs 40 and
                // shows 80.
                Assert.Equal(L(BoxRefresh_1, 25 + 5 * i, 20 * (i + 1)) + (i < 3 ? "" : L(BoxRefresh_2, i == 3 ? 8 : 15)), Text("SpecialRoom/BoxOption/Option1/Option1Text"));
                play.Run("call SpecialRoom/BoxOption/Option1 Box");
                // Payments add up: after three offers 999 - (25 + 30 + 35) = 909 remain.
                Assert.Equal(999 - Enumerable.Range(0, i + 1).Sum(t => 25 + 5 * t), P.InGameGold);
                if (!On(G)) Assert.Equal(L(BoxNoResponse), Said(play));
            }
            while (On(G)) play.Run(Pick);
            Assert.Equal(L(BoxFinish, "\n\n"), Said(play));
            Assert.True(Done);
        }

        [Theory]
        [InlineData("Free", 0.05f, 0, false)]
        [InlineData("Charge", 0.1f, 43, false)]
        [InlineData("Charge", 0, 0, true)]
        public void TheMiniSpringHealsFreeOrForFragments(string option, float share, int cost, bool broke)
        {
            var play = Reveal(ItemInFog.MiniSpring);
            // Either gives 100 fragments or empties the purse.
            P.AddInGameGold(broke ? -P.InGameGold : 100);
            P.SetCurrHp(50);
            int gold = P.InGameGold;
            play.Run("call SpecialRoom/MiniSpringOption/" + option + " MiniSpring" + option);
            // The free draw heals 5%, the paid one 10% for 43 fragments, and an empty purse gets
            // no heal.
            Assert.Equal(broke ? L(SpringNotEnough) : cost == 0 ? L(SpringFree, "\n\n") : L(SpringCost, cost, "\n\n"), Said(play));
            // At 100 max HP and 50 HP, a paid heal gives 60 and leaves 57 of 100 fragments.
            Assert.Equal(50 + Mathf.CeilToInt(P.GetMaxHp() * share), P.CurrHp);
            Assert.Equal(gold - cost, P.InGameGold);
            // Only a heal grants 10 experience and completes the room.
            Assert.Equal(broke ? 0 : 10, P.CurrentExp);
            Assert.Equal(!broke, Done);
        }

        [Theory]
        [InlineData(SpecialBattleType.LVChargeUP, NewBuffType.LightValueRestore, 1f, true)]
        [InlineData(SpecialBattleType.CRandCDUP, NewBuffType.CRate, 0.5f, false)]
        [InlineData(SpecialBattleType.ShadowCutUP, NewBuffType.ShadowCut, 1f, false)]
        public void TheWeaponFightsABuffedBattleForMore(SpecialBattleType battle, NewBuffType buff, float value, bool won)
        {
            var play = Reveal(ItemInFog.Weapon, battle);
            // The option text key is the first description key offset by the battle type's value.
            Assert.Equal(L(SpecialBattleDes1 + (int)battle), Text("SpecialRoom/WeaponOption/Option1/Option1Text"));
            play.Run("call SpecialRoom/WeaponOption/Option1 StartSpecialBattle");
            Assert.Equal("BattleRoom", Front);
            // The special battle gives the player the buff that belongs to its type.
            Assert.Equal(value, P.BuffMng.GetBuffSum(buff));
            var monster = BattleRoomFunction.monsterHolder;
            float takeDmgUp = monster.BuffMng.GetDebuffSum(NewDebuffType.TakeDmgUp);
            monster.StatusMng.AddStatus(new Status(StatusType.BreakDown, 1));
            // A breakdown on the monster raises its damage-taken debuff by 1 in a shadow-cut
            // battle and by 0.5 otherwise, to 3 decimals.
            Assert.Equal(battle == SpecialBattleType.ShadowCutUP ? 1f : 0.5f, monster.BuffMng.GetDebuffSum(NewDebuffType.TakeDmgUp) - takeDmgUp, 3);
            if (!won) return; // one path through the win and the pick
            int lv = P.InGameLevel, gold = P.InGameGold;
            bool advanced = Plan.SelectedRoomType == RoomType.AdvancedBattle;
            play.Run("call BuffDebuffWatcher TestButton", "call BattleRoom/Panel/ResultPanelWin/Button ButtonClick_WinPanel");
            // The reward is ceil(1.2 × (60 + 5 × level)) for an advanced battle and ceil(1.1 × (30
            // + 5 × level)) otherwise. At level 2 that is 84 or 44.
            Assert.Equal(gold + (advanced ? Mathf.CeilToInt(1.2f * (60 + 5 * lv)) : Mathf.CeilToInt(1.1f * (30 + 5 * lv))), P.InGameGold);
            // A single light grace is offered after a special battle.
            Assert.Equal(1, Go(G + "/List").transform.childCount);
            play.Run(Pick);
            Assert.Equal(L(SpecialBattleWin, "\n\n"), Said(play));
            Assert.True(Done);
        }
    }
}
