/*
 * Plays whole battles through the Play host and checks game state and the scene's text afterwards.
 * Each test starts a run with Fight or new Play(), feeds Play.Run command strings (call, enter,
 * exit, mouse, hover, leave, wait), then reads the static holders PlayerInfoHolder and
 * BattleRoomFunction and the panels found by path. These holders and the Engine's lists are
 * static, so the assembly turns off parallel test runs, and each test reads only the state its own
 * run set up. Fight seeds UnityEngine.Random with 1, so draws from it come out the same on every
 * run.
 */
using System;
using System.Globalization;
using System.Linq;
using TinyLight.Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TinyLightEnum;
using static TinyLightEnum.LightGraceType;
using ST = TinyLightEnum.StatusType;
using CK = TinyLightEnum.CombatLocalKey;

namespace TinyLight.Tests
{
    /// <summary>Battles: start, lamp, skill stones, upkeep, win, lose, panels, hover, numbers, light graces.</summary>
    public class BattleTests
    {
        /// <summary>
        /// P prefixes every battle panel path. End is a "call &lt;path&gt; &lt;method&gt;" command
        /// that clicks the round-end button. L is the light-grace offer list, and Msg is the
        /// message box.
        /// </summary>
        const string P = "BattleRoom/Panel/", End = "call " + P + "RoundEndButton RoundEnd", L = "LightGraceProvider/Panel/List", Msg = "ConfirmAndMessage/MessagePanel/";
        /// <summary>
        /// Expression-bodied, so G and M are read again on every use and always point at the
        /// current run's player and monster holder, even after a test starts a second run.
        /// </summary>
        static GamingPlayer G => PlayerInfoHolder.gamingPlayer;
        static MonsterHolder M => BattleRoomFunction.monsterHolder;
        static SkillStone Stone(int i) => PlayerInfoHolder.skillStoneManager.SkillStoneList[i];
        /// <summary>
        /// Total charge over all stones: each stone's current value plus the requirements of the
        /// levels it has already reached. A stone at level 1 with value 1 and a first requirement
        /// of 4 counts 5.
        /// </summary>
        static float Charge => PlayerInfoHolder.skillStoneManager.SkillStoneList.Sum(s => s.CurrChargeValue + s.ChargeReqList.Take(s.CurrChargeLevel).Sum());
        static T Get<T>(string path) => Host.Lookup(path).GetComponent<T>();
        static string Text(string path) => Get<TextMeshProUGUI>(path).text;
        static bool On(string path) => Host.Lookup(path).activeSelf;
        /// <summary>
        /// Child transforms of the object at that path in index order; an empty array when it has
        /// no children.
        /// </summary>
        static Transform[] Kids(string path) => Enumerable.Range(0, Host.Lookup(path).transform.childCount).Select(Host.Lookup(path).transform.GetChild).ToArray();
        static string Log => Text(P + "ScrollView/Viewport/Console");
        /// <summary>
        /// Formats the localized text, so the assertions hold whatever language the strings are in.
        /// </summary>
        static string Say(CK k, params object[] a) => string.Format(PlayerInfoHolder.localization.GetCombatString(k), a);
        static string Say(ContentLocalKey k, params object[] a) => string.Format(PlayerInfoHolder.localization.GetContentString(k), a);
        static bool Has(StatusManager m, ST t) => m.IsStatusExisting(t);
        static int Int(StatusManager m, ST t) => m.GetStatus(t).IntParameter;
        /// <summary>
        /// Rounds both sides to 3 decimals before comparing, so float drift in the products does
        /// not fail a check; the two sides must match in count and order.
        /// </summary>
        static void Near(float[] expected, params float[] actual) => Assert.Equal(expected.Select(v => Math.Round(v, 3)), actual.Select(v => Math.Round(v, 3)));
        /// <summary>
        /// The button object is named after its index inside Skills/&lt;index&gt;, so the index
        /// appears twice in the path.
        /// </summary>
        static string Skill(int i) => $"call {P}Skills/{i}/{i} ClickSkillStoneButton";
        /// <summary>
        /// Takes the lamp, moves it over the target, gives one "mouse 0 0 0" for each use, then
        /// leaves the target. Two clicks on a stone charge it twice.
        /// </summary>
        static string[] Lamp(string on, int clicks = 1) =>
            new[] { $"call {P}Lamp TakeLamp", $"enter {P}Lamp {P}{on}" }.Concat(Enumerable.Repeat("mouse 0 0 0", clicks)).Append($"exit {P}Lamp {P}{on}").ToArray();
        /// <summary>
        /// Each listed grace is added on its own, so naming one twice levels it up, as the
        /// level-two message in the upgrade test shows.
        /// </summary>
        static void Give(LightGraceLevel level, params LightGraceType[] graces) { foreach (var g in graces) G.LightGraceMng.AddLightGrace(new LightGrace(g, level)); }

        /// <summary>A new run with the graces at level one, then a click into a room of that type from a room linked to it.</summary>
        static Play Fight(RoomType type, string toggle = "PhyToggle", params LightGraceType[] graces)
        {
            // Seeded first, so the map, the monster and the offers built after this come out the
            // same each time.
            UnityEngine.Random.InitState(1);
            var play = new Play().NewPlayer(toggle).IntoCave();
            Give(LightGraceLevel.one, graces);
            // The first room of the level-1 map linked to a room of the wanted type. The
            // null-conditional is there because LinkingRoom may hold null entries.
            Room from = MapController.GetMapLevel1Dic().Keys.First(r => r.LinkingRoom.Exists(l => l?.Type == type));
            G.SetCurrRoom(from);
            // Every room except the start room is marked completed before the move, and the
            // assertion requires Play.Enter to accept the room.
            if (from.Type != RoomType.Start) from.SetHasCompleted(true);
            Assert.True(play.Enter(type));
            return play;
        }

        /// <summary>
        /// Covers all three battle rooms, and runs the elite one under a culture with a decimal
        /// comma.
        /// </summary>
        [Theory]
        [InlineData(RoomType.NormalBattle, typeof(NormalMonster), "")]
        [InlineData(RoomType.AdvancedBattle, typeof(EliteMonster), "de-DE")]
        [InlineData(RoomType.Boss, typeof(BossMonster), "")]
        public void BattleStartsWithAMonsterOfTheRoomsPool(RoomType type, Type pool, string culture)
        {
            CultureInfo.CurrentCulture = new CultureInfo(culture); // where a comma is the decimal point the data files read the same
            string s = Fight(type).Show("BattleRoom/Panel");
            MonsterAbstract m = M.CurrentMonster;
            // Index of the attack-will status, used to build its path in the shown panel.
            int will = Enumerable.Range(0, M.StatusMng.GetStatusCount()).First(i => M.StatusMng.GetStatusAt(i).StatusType == ST.AtkWillPlus);
            Assert.Contains(m.GetType().Name, Enum.GetNames(pool));
            Assert.Equal((3, 2, 2), (m.AtkWillList.Count, m.ShadowLevelReqList.Count, m.AtkIncreaseList.Count));
            // The monster's level equals the player's, the HP bar equals its HP, the light bar
            // starts at 60, round end is clickable, the base crit rate is 0.1, and the starting
            // shadow is below 1 (under 100%).
            Assert.Equal((G.InGameLevel, (float)m.Hp, 60f, true, true, 0.1f, true), (m.MonsterLevel, Get<Slider>(P + "MonsterHp/Bar").value, Get<Slider>(P + "LightValue/DLPanel").value,
                Has(M.StatusMng, ST.AtkWillPlus), Get<Button>(P + "RoundEndButton").interactable, G.BasicCritRate, m.InitShadowValue < 1));
            // "2/CD: 3" means stone 2 starts on a three-round cooldown.
            foreach (string line in new[] { "Round: 1", "Console: " + Say(CK.Console_Start), "PlayerNameText: Arthur", "MonsterNameText: " + m.GetMonsterName(),
                $"ShadowPercent: ({m.InitShadowValue * 100:F1}%)", "MonsterStatus/1/Parameter: 0", "0/0: (DeterminedSlash)", "2/CD: 3",
                $"MonsterStatus/{will}: (AtkWill)", $"Monster: ({m.GetType().Name})", "PlayerCharacter: (Knight)" })
                Assert.Contains(line, s);
            // Puts the culture back to invariant, so later tests on the same thread format numbers
            // with a point.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void LampChargesHealsCutsShadowAndRefusesWithoutLight()
        {
            var play = Fight(RoomType.NormalBattle);
            Transform lamp = Host.Lookup(P + "Lamp").transform;
            Vector3 home = lamp.localPosition;
            // While the lamp is held it follows the mouse: a pointer at 1920,1080 places it at
            // 400,225.
            play.Run($"call {P}Lamp TakeLamp", "mouse 1920 1080");
            Assert.Equal(new Vector3(400, 225, 0), lamp.localPosition);
            play.Run(Lamp("Skills/0", 2)); // light 60 is LV2: 2.5 a click, charge level 1 at 4
            // Two uses at 2.5 give 5 charge: level 1 takes 4 and leaves 1. Light falls from 60 to
            // 50, so each use costs 5.
            Assert.Equal((1, 1f, 50f, true), (Stone(0).CurrChargeLevel, Stone(0).CurrChargeValue, G.CurrLightValue, Log.EndsWith(Say(CK.Charge_Up, Stone(0).GetName()))));
            // At full HP the heal is refused with the Heal_No line.
            play.Run(Lamp("PlayerCharacter"));
            Assert.EndsWith(Say(CK.Heal_No), Log);
            G.SetCurrHp(190);
            string shown = play.Run(Lamp("PlayerCharacter")); // heals 20, half past full: half the light back, and the numbers say so
            // 190 + 20 caps at 200 with 10 over, so light goes 50 − 5 + 2.5 = 47.5.
            Assert.Equal((200, 47.5f, true), (G.CurrHp, G.CurrLightValue, Log.EndsWith(Say(CK.Heal_Over, 2.5f))));
            // The popups show +10 healed, −5.0 light spent and +2.5 light returned, in that order.
            Assert.Contains("Numbers/PlayerHeal/NormalDMG(Clone)/Number: +10\nBattleRoom/Panel/Numbers/LightNumber/NormalDMG(Clone)/Number: -5.0\nBattleRoom/Panel/Numbers/LightNumber/NormalDMG(Clone)/Number: +2.5\n", shown);
            float shadow = M.CurrShadowValue;
            int hp = M.CurrHp;
            M.StatusMng.AddStatus(new Status(ST.SE_Engraver));
            play.Run(Lamp("Monster")); // LV2 cuts 13, the engraving hurts 5 times that
            // Light 47.5 − 5 = 42.5.
            Assert.Equal((shadow - 13, hp - 65, 42.5f), (M.CurrShadowValue, M.CurrHp, G.CurrLightValue));
            M.ShieldMng.AddShield(10, 9, ShieldTag.MB);
            play.Run(Lamp("Monster"));
            G.SetCurrLightValue(3);
            // Behind the monster's MB shield the lamp does not cut shadow, and the log ends with
            // the starlight-shield line.
            Assert.True(Log.EndsWith(Say(CK.MB_Starlight_SV)) && M.CurrShadowValue == shadow - 13);
            play.Run(Lamp("Skills/0"));
            // With 3 light, below the cost of 5, the charge stays at 1 and the level stays 1, and
            // the corner box on the map shows 3.0%.
            Assert.Equal((1f, true, 1, "3.0%"), (Stone(0).CurrChargeValue, Log.EndsWith(Say(CK.LightValue_NotEnough)), G.CurrLVLevel,
                Text("MapLevel1/MapPanel/CornerInfoBox/LightValue/text")));
            // A mouse command with a third value of 1 makes the lamp go back to its starting
            // place.
            play.Run("mouse 1920 1080 1", "mouse 1920 1080");
            Assert.Equal(home, lamp.localPosition);
            G.StatusMng.AddStatus(new Status(ST.Mushroom));
            G.StatusMng.GetStatus(ST.Mushroom).SetIntParameter(9);
            G.SetCurrLightValue(60);
            for (int i = 0; i < 4; i++) // under the spores a heal may take a spore and cost no light
            {
                G.SetCurrHp(100);
                (int spores, float light) = (Int(G.StatusMng, ST.Mushroom), G.CurrLightValue);
                play.Run(Lamp("PlayerCharacter"));
                // Each heal either uses up a spore and leaves light unchanged, or costs the usual
                // 5.
                Assert.Equal(Int(G.StatusMng, ST.Mushroom) < spores ? light : light - 5, G.CurrLightValue);
            }
        }

        [Fact]
        public void SkillStonesStrikeShieldLightTheBladeMarkAndReturnLight()
        {
            var play = Fight(RoomType.NormalBattle);
            // Stone 2 starts on cooldown 3 and a round end lowers it by one, so three ends make it
            // usable.
            play.Run(End, End, End);
            G.BuffMng.AddDebuff(NewDebuffType.CRate, 1, 9); // no crits
            play.Run(Skill(2));
            // Stone 2 lights the blade (one charge of Knight_LightBlade) and goes back to cooldown
            // 3.
            Assert.Equal((1, 3), (Int(G.StatusMng, ST.Knight_LightBlade), Stone(2).CurrCoolDown));
            float shadow = M.CurrShadowValue;
            // Expected monster HP after a plain hit: ceil(attack × damage-up rate × monster
            // physical-defence rate × monster damage-taken rate).
            int hp = M.CurrHp - Mathf.CeilToInt(G.GetFinalAtk() * G.GetPlayerDMGUpRate() * M.GetFinalPdefRate() * M.GetFinalTakeDmgDownRate());
            play.Run(Skill(0)); // the lit blade cuts 5 shadow, the slash stays ready
            Assert.Equal((hp, shadow - 5, 0, 0), (M.CurrHp, M.CurrShadowValue, Int(G.StatusMng, ST.Knight_LightBlade), Stone(0).CurrCoolDown));
            play.Run(Lamp("Skills/0"));
            // The charge left on the stone, divided by the light cost per use, comes back as light
            // when the stone is used.
            float back = Stone(0).CurrChargeValue / G.GetCurrLVConsume(), light = G.CurrLightValue + back;
            play.Run(Skill(0));
            // After that use the slash has cooldown 1, its button is disabled and its charge is
            // cleared.
            Assert.Equal((1, false, 0f, light, true), (Stone(0).CurrCoolDown, Get<Button>(P + "Skills/0/0").interactable, Stone(0).CurrChargeValue, G.CurrLightValue,
                Log.EndsWith(Say(CK.LightValue_Return, back.ToString("F1")))));
            play.Run(Skill(1)); // 5% of max HP; a blow on the guard: a charge level, a sure crit
            Assert.Equal((Mathf.CeilToInt(0.05f * G.GetMaxHp()), true), (G.ShieldMng.GetShieldSum(), Has(G.StatusMng, ST.Knight_InDefence)));
            // One point of physical damage on the guard levels stone 0, ends the guard and stores
            // one sure crit.
            G.ReceiveDamage(new Damage(DamageSource.Monster, DamageType.Phy, false, 1));
            Assert.Equal((1, false, 1), (Stone(0).CurrChargeLevel, Has(G.StatusMng, ST.Knight_InDefence), Int(G.StatusMng, ST.Knight_MustCrit)));

            play = Fight(RoomType.NormalBattle, "MagToggle");
            play.Run(End, End, End, Skill(0), Skill(1)); // marks: 1 from the orb, 2 from the activation
            Assert.Equal(3, Int(M.StatusMng, ST.Mage_MLMark));
            // A +1 crit-rate buff makes the full moon certain to crit.
            G.BuffMng.AddBuff(NewBuffType.CRate, 1, 9);
            G.SetCurrHp(100);
            // Expected HP: 100 + ceil(0.25 × 2 × attack × damage-up rate × (crit damage + 0.1 for
            // each of the 3 marks)).
            int healed = 100 + Mathf.CeilToInt(0.25f * 2 * G.GetFinalAtk() * G.GetPlayerDMGUpRate() * (G.GetFinalCriDmg() + 0.1f * 3));
            play.Run(Skill(2)); // the full moon's crit, 10% stronger a mark, heals a quarter of its blow and spends the marks
            Assert.Equal((false, healed), (Has(M.StatusMng, ST.Mage_MLMark), G.CurrHp));
        }

        [Fact]
        public void RoundEndExpiresWhatEndsAndRestoresLight()
        {
            var play = Fight(RoomType.NormalBattle);
            M.StatusMng.AddStatus(new Status(ST.BreakDown, 0)); // the monster does nothing this round
            // A 30-point shield for one round and a heal buff ending at round 0; the round end
            // clears both.
            G.ShieldMng.AddShield(30, 1);
            G.BuffMng.AddBuff(NewBuffType.Heal, 0.5f, 0);
            G.SetCurrLightValue(98);
            float shadow = M.CurrShadowValue;
            play.Run(End);
            Assert.Contains(Say(CK.Status_BK_DoNothing, M.CurrentMonster.GetMonsterName()), Log);
            Assert.Contains(Say(CK.RestoreLightValue1, 6f), Log); // 98 + 8 spills 6
            // Round 2, no shield, light capped at 100, heal buff gone, shadow unchanged because
            // the broken-down monster did nothing, and round end clickable again.
            Assert.Equal(("2", 0, 100f, 0f, shadow, true), (Text(P + "Round"), G.ShieldMng.GetShieldSum(), G.CurrLightValue, G.BuffMng.GetBuffSum(NewBuffType.Heal), M.CurrShadowValue,
                Get<Button>(P + "RoundEndButton").interactable));
            // The monster gains a shadow-back count only while at shadow level 1.
            Assert.Equal(M.CurrShadowLevel == 1 ? 1 : 0, Int(M.StatusMng, ST.ShadowBackCount));
            Assert.Equal(new[] { 0, 1, 2 }, PlayerInfoHolder.skillStoneManager.SkillStoneList.Select(s => s.CurrCoolDown));
        }

        /// <summary>
        /// Normal fights give 12 exp, 35 fragments and one grace pick; elite fights give 22, 65 and
        /// two.
        /// </summary>
        [Theory]
        [InlineData(RoomType.NormalBattle, 12, 35, 1)]
        [InlineData(RoomType.AdvancedBattle, 22, 65, 2)]
        public void WinRewardsThenGracesAreChosenAndTheMapComesBack(RoomType type, int exp, int fragments, int picks)
        {
            var play = Fight(type);
            play.Run(Lamp("Skills/0")); // its 2.5 charge comes back as light
            G.AddExp(25);
            // After the watcher's test button the fight is won: the room is completed and the run
            // holds HealAndCharge.
            play.Run("call BuffDebuffWatcher TestButton");
            Assert.True(G.LightGraceMng.IsLightGraceExist(HealAndCharge) && G.CurrRoom.HasCompleted);
            string shown = play.Show(P + "ResultPanelWin");
            Assert.True(shown.Contains($"Exp/AddValue: +{exp}\n") && shown.Contains($"Fragment/AddValue: +{fragments}\n") && shown.Contains("LightValue/AddValue: +2.5"));
            // The level-up takes 30 exp, so a normal win gives 25 + 12 − 30 = 7. Light is 60 − 5 +
            // 2.5 = 57.5, and gold equals the fragments.
            Assert.Equal((2, 25 + exp - 30, 222, fragments, 57.5f), (G.InGameLevel, G.CurrentExp, G.CurrHp, G.InGameGold, G.CurrLightValue));
            play.Run($"call {P}ResultPanelWin/Button ButtonClick_WinPanel");
            Assert.Equal((false, Say(ContentLocalKey.LightGracePick, picks, 1)), (On(P + "ResultPanelWin"), Text("LightGraceProvider/Panel/Title")));
            for (int i = 0; i < picks; i++)
            {
                // Each pick takes a card from the list: three, then two.
                Assert.Equal((3 - i, true), (Kids(L).Length, Text(L + "/0/NameLevelTip/NameAndLevel").EndsWith("Lv.1")));
                play.Run($"call {L}/0 Click");
            }
            // After the last pick the map canvas sorts above the battle canvas (1 over 0).
            Assert.Equal((false, 1, 0), (On("LightGraceProvider/Panel"), Get<Canvas>("MapLevel1").sortingOrder, Get<Canvas>("BattleRoom").sortingOrder));
        }

        [Fact]
        public void BossWinOffersLevelTwoThenThanksAndGoesToTheStart()
        {
            var play = Fight(RoomType.Boss);
            play.Run("call BuffDebuffWatcher TestButton", $"call {P}ResultPanelWin/Button ButtonClick_WinPanel");
            // A boss win gives 50 exp and 140 gold, and offers graces at level 2.
            Assert.Equal(("+50", 140, true), (Text(P + "ResultPanelWin/Image/ResultText/Exp/AddValue"), G.InGameGold, Text(L + "/0/NameLevelTip/NameAndLevel").EndsWith("Lv.2")));
            play.Run($"call {L}/0 Click");
            Assert.Equal(Say(ContentLocalKey.ThankYou, "\n\n", "\n\n"), Text(Msg + "Image/MessageText"));
            play.Run($"call {Msg}Button ClickMsgBoxButton");
            // The message button goes to the starting scene: Player exists and BattleRoom is no
            // longer found.
            Assert.True(GameObject.Find("Player") != null && GameObject.Find("BattleRoom") == null);
        }

        [Fact]
        public void LoseShowsTheTextAndWakesAtTheCaveForANewRun()
        {
            var play = Fight(RoomType.NormalBattle);
            play.Run(Lamp("Skills/0"));
            // 999 true damage kills the player whatever the HP.
            G.ReceiveDamage(new Damage(DamageSource.Monster, DamageType.True, false, 999));
            Assert.Equal((true, Say(ContentLocalKey.LoseText, "\n\n")), (On(P + "ResultPanelLose"), Text(P + "ResultPanelLose/Image/ResultText")));
            play.Run($"call {P}ResultPanelLose/Button ButtonClick_LosePanel");
            Assert.Equal(new Vector3(-0.83f, 2.6f, 0), GameObject.Find("Player").transform.localPosition);
            play.IntoCave();
            // The new run starts in the start room with no gold, 60 light and no stone charge; the
            // charge gained before is not kept.
            Assert.Equal((RoomType.Start, 0, 60f, 0f), (G.CurrRoom.Type, G.InGameGold, G.CurrLightValue, Charge));
        }

        [Fact]
        public void PanelsSlideHoverDescribesWatchersRedrawAndNumbersPlayThenGo()
        {
            var play = Fight(RoomType.NormalBattle);
            string pip = P + "PlayerInfoPanel", mip = P + "MonsterInfoPanel", click = $"call {pip}/button ClickPlayerInfoPanelButton", clickM = $"call {mip}/button ClickMonsterInfoPanelButton";
            play.Run(click, clickM);
            // The first click slides both panels to x 0; a second click sends them back to −200
            // and 200 and shows the PanelOpen icon.
            Assert.Equal((0f, 0f), (Host.Lookup(pip).transform.localPosition.x, Host.Lookup(mip).transform.localPosition.x));
            string s = play.Show(pip) + play.Show(mip);
            foreach (string line in new[] { "InfoTextRight: 30 / 200 / 30.0 / 20.0 / 10.00% / 150.00%", "ExpText2: 0 / 30", "PlayerInfoPanel/button: (PanelClose)",
                $"MSRight: {M.GetFinalAtk()} / {M.GetFinalMaxHp()}", "MonsterInfoPanel/button: (PanelOpen)" })
                Assert.Contains(line, s);
            play.Run(click, clickM);
            Assert.Equal((-200f, 200f, "PanelOpen"), (Host.Lookup(pip).transform.localPosition.x, Host.Lookup(mip).transform.localPosition.x, Get<Image>(pip + "/button").sprite.name));

            G.BuffMng.AddBuff(NewBuffType.Atk, 0.2f, 2);
            // The buff's icon object is named after the buff, and hovering it shows that name.
            string buff = Kids(P + "PlayerBuff")[0].name;
            Assert.Equal("20.0%", Text(P + "PlayerBuff/" + buff + "/Percent"));
            foreach (var (path, text) in new[] { ("Skills/0/0", $"<size=12>{Stone(0).GetName()}</size>\n\n{Stone(0).PrintDescription()}"),
                ("PlayerBuff/" + buff, buff), ("MonsterStatus/1", M.StatusMng.GetStatusAt(1).PrintDescription()) })
            {
                play.Run("hover " + P + path);
                Assert.Equal(text, Text("MouseOverDes/Background/DescriptionText"));
                play.Run("leave " + P + path);
                // Leaving the target hides the description box again.
                Assert.False(On("MouseOverDes/Background"));
            }
            G.StatusMng.AddStatus(new Status(ST.Knight_MustCrit, 2));
            G.StatusMng.GetStatus(ST.Knight_MustCrit).SetIntParameter(3);
            // 0.02 seconds is one Engine frame, enough for the status panel to redraw the new
            // duration and count.
            play.Run("wait 0.02");
            Assert.Equal(("2", "3"), (Text(P + "PlayerStatus/0/Duration"), Text(P + "PlayerStatus/0/Parameter")));
            GameObject.FindGameObjectWithTag("NumberDrawer").GetComponent<NumberDrawer>().DrawDamageNumber(DrawNumberSide.MonsterSide, new Damage(DamageSource.Player, DamageType.Phy, true, 40));
            Transform crit = Kids(P + "Numbers/MonsterDmg")[0]; // a sure crit, 1.5 times
            Assert.Equal(("60", "CritPhy"), (crit.Find("Number").GetComponent<TextMeshProUGUI>().text, crit.Find("Icon").GetComponent<Image>().sprite.name));
            // After three seconds every damage and heal number has removed itself.
            play.Run("wait 3");
            Assert.Equal(0, Kids(P + "Numbers").Sum(side => side.childCount));
        }

        [Fact]
        public void HeldGraceRisesALevelPastThreePaysAndTheOfferHoldsOnlyGracesBelowThree()
        {
            var play = new Play().NewPlayer().IntoCave();
            Give(LightGraceLevel.one, DealDmgUp, DealDmgUp);
            LightGrace held = G.LightGraceMng.GetLightGrace(DealDmgUp);
            Assert.Equal(Say(ContentLocalKey.LightGrace_Upgrade, held.GetName(), "Lv.2"), Text(Msg + "Image/MessageText"));
            Give(LightGraceLevel.two, DealDmgUp); // 2 + 2: level 3 and one level paid
            // Gold 100 is the payment for the level past 3.
            Assert.Equal((3, 100, Say(ContentLocalKey.LightGrace_MaxLevel, held.GetName(), 100)), (held.Level, G.InGameGold, Text(Msg + "Image/MessageText")));
            // The description lists the value at every level and colours the current one.
            Assert.Contains("6.0% / 12.0% / <color=#00CC00>18.0%</color>", held.PrintDescription());

            // Every grace except these three goes to level 3, so only BKDebuffDelay and SkillHeal
            // are still below it.
            Give(LightGraceLevel.three, Enum.GetValues<LightGraceType>().Except(new[] { DealDmgUp, BKDebuffDelay, SkillHeal }).ToArray());
            string bk = new LightGrace(BKDebuffDelay, LightGraceLevel.one).GetName(), heal = new LightGrace(SkillHeal, LightGraceLevel.one).GetName();
            for (int i = 0; i < 8; i++)
            {
                BattleRoomFunction.lightGraceProvider.ProvideLightGrace("", 3, LightGraceLevel.one, 1);
                play.Run("wait 0.02");
                var names = Kids(L).Select(t => t.Find("NameLevelTip/NameAndLevel").GetComponent<TextMeshProUGUI>().text).ToList();
                // Every one of the three offered cards is one of those two graces, and
                // BKDebuffDelay appears at most once.
                Assert.Equal((3, true), (names.Count(n => n.StartsWith(bk) || n.StartsWith(heal)), names.Count(n => n.StartsWith(bk)) <= 1));
            }
            Give(LightGraceLevel.three, BKDebuffDelay, SkillHeal); // all at level 3: the offer takes from them all, and a pick pays
            BattleRoomFunction.lightGraceProvider.ProvideLightGrace("", 3, LightGraceLevel.one, 1);
            // The max-level message has to be closed before a card can be clicked. That pick pays
            // another 100, making 200.
            play.Run("wait 0.02", $"call {Msg}Button ClickMsgBoxButton", $"call {L}/0 Click");
            Assert.Equal((3, 200), (Kids(L).Length, G.InGameGold));
        }

        [Fact]
        public void GracesActWhereTheyAreRead()
        {
            var play = Fight(RoomType.NormalBattle, "PhyToggle", BattleStartHeal, HealAndCharge, SkillShadowCut, SkillHeal, ShadowLevelDown, BKHealCharge, BKDebuffDelay, LVRoundRestoreUp, ShaValRestoreDown);
            Assert.Equal(("20", false), (Text(P + "PlayerShield/Value"), Has(G.StatusMng, ST.Knight_InDefence))); // at full HP the start heal is all shield, no guard
            // Baseline values before the second batch of graces is given.
            float[] was = { G.GetCurrHealSpeed(), G.GetCurrSkillChargeSpeed(), G.GetCurrShadowCutSpeed(), G.GetFinalCriRate(), G.GetFinalCriDmg(), G.GetFinalTakeDMGDownRate(), G.GetPlayerDMGUpRate() };
            Give(LightGraceLevel.one, HealEffectUp, ChargeEffectUp, ShadowCutEffectUp, CRCDUp, DefenceAllDmg, DealDmgUp, MoreThan60, NoShadowLevel1, NoShieldBuff);
            Near(new[] { was[0] * 1.2f, was[1] * 1.2f, was[2] * 1.05f, was[3] + 0.15f, was[4] + 0.27f, was[5] - 0.1f, was[6] + 0.41f }, // full HP, shadow level 1, no monster shield or buff
                G.GetCurrHealSpeed(), G.GetCurrSkillChargeSpeed(), G.GetCurrShadowCutSpeed(), G.GetFinalCriRate(), G.GetFinalCriDmg(), G.GetFinalTakeDMGDownRate(), G.GetPlayerDMGUpRate());
            M.BuffMng.AddBuff(NewBuffType.Atk, 0.1f, 2);
            G.SetCurrHp(100);
            // With a monster buff and HP at half, the damage bonus over the baseline drops from
            // 0.41 to 0.16.
            Near(new[] { was[6] + 0.16f }, G.GetPlayerDMGUpRate());
            int heal = Mathf.CeilToInt(G.GetMaxHp() * G.GetCurrHealSpeed());
            play.Run(Lamp("PlayerCharacter")); // a stone gains 1% of the heal
            float shadow = M.CurrShadowValue;
            G.LightGraceMng.OnPlayerDealDMG(new Damage(DamageSource.Player, DamageType.Phy, false, 100)); // 1% cuts shadow, 7.5% heals
            // 7.5% of the 100 damage dealt is 7.5, rounded up to 8.
            Assert.Equal(100 + heal + 8, G.CurrHp);
            Near(new[] { heal * 0.01f, shadow - 1 }, Charge, M.CurrShadowValue);
            int hp = M.CurrHp;
            M.SetCurrShadowValue(M.CurrentMonster.MaxShadowValue * 0.99f);
            M.SetCurrShadowValue(0); // level 3 to 1: 5% true damage; breakdown: 7.5% heal, 20 charges, debuff 2 rounds longer
            // HP adds ceil(200 × 0.075) = 15 on top of the earlier 108 + heal, and the only
            // monster debuff now ends at round 5.
            Assert.Equal((hp - Mathf.CeilToInt(M.GetFinalMaxHp() * 0.05f), 108 + heal + Mathf.CeilToInt(200 * 0.075f), 5), (M.CurrHp, G.CurrHp, M.BuffMng.GetAllDebuff().Single().DebuffEndRoundNum));
            M.StatusMng.TryRemoveStatusByTag(ST.BreakDown);
            // With breakdown removed, shadow comes back at 94% of the monster's normal restore.
            M.RestoreShadowValue();
            float light = G.CurrLightValue;
            G.RestoreLightValue();
            // The 20 charges from the breakdown plus 1% of the heal; light restores 11.
            Near(new[] { 20 + heal * 0.01f, M.CurrentMonster.ShadowValueRestore * 0.94f, light + 11 }, Charge, M.CurrShadowValue, G.CurrLightValue);
        }
    }
}
