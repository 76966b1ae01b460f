/*
 * Fights each monster through a Play's commands and checks the console lines and the buffs,
 * statuses and shields left behind. Fight walks a run seeded with 1 toward a room of the wanted
 * type, winning battles on the way with the test button. It reseeds just before entering that
 * room, so each fight repeats exactly. Rounds plays the given commands and ends the round, once
 * per round, then returns the console text. Many expected lines carry round numbers and exact
 * values, so they hold only for these seeds and command sequences.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static TinyLightEnum;
using Rnd = UnityEngine.Random;

namespace TinyLight.Tests
{
    /// <summary>The nine monsters over a few rounds each, then the shadow rules: levels, breakdown, resistances, the tide.</summary>
    public class MonsterTests
    {
        /// <summary>
        /// Clicks the first skill stone.
        /// </summary>
        const string Slash = "call BattleRoom/Panel/Skills/0/0 ClickSkillStoneButton";
        /// <summary>
        /// Takes the lamp, drags it into the monster, moves the mouse twice, drags it out and
        /// releases it.
        /// </summary>
        static readonly string[] Cut = { "call BattleRoom/Panel/Lamp TakeLamp", "enter BattleRoom/Panel/Lamp BattleRoom/Panel/Monster",
            "mouse 0 0 0", "mouse 0 0 0", "exit BattleRoom/Panel/Lamp BattleRoom/Panel/Monster", "mouse 0 0 1" };

        static MonsterHolder M => BattleRoomFunction.monsterHolder;
        static GamingPlayer P => PlayerInfoHolder.gamingPlayer;

        /// <summary>Walks the map (battles won by the battle's test button, the first light grace picked) to a room of that type, entered with the seed.</summary>
        static Play Fight(RoomType type, int seed)
        {
            // The walk always starts from seed 1, so the map and the path to the target are the
            // same in every test.
            Rnd.InitState(1);
            var play = new Play().NewPlayer().IntoCave();
            while (true)
            {
                // Prefers a linked room of the wanted type, else the first linked room.
                Room cur = P.CurrRoom, next = cur.LinkingRoom.Find(r => r != null && r.Type == type) ?? cur.LinkingRoom.First(r => r != null);
                string click = "call MapLevel1/MapPanel/Rooms/" + MapController.GetGOFromRoom(next).name + " ClickRoom";
                // Reseeding right before the click makes the target battle depend only on the
                // test's seed.
                if (next.Type == type) Rnd.InitState(seed);
                // From a spring or special room the map must be opened before a room can be
                // clicked.
                if (cur.Type == RoomType.Spring || cur.Type == RoomType.Special) play.Run("call " + cur.Type + "Room/SeeMap SeeMap");
                play.Run(click);
                // A click that did not move the player opened the leave question. Confirming
                // completes the room, and clicking again moves on.
                if (P.CurrRoom == cur) play.Run("call ConfirmAndMessage/ConfirmPanel/ConfirmButton ClickCfmBoxButton", click);
                Assert.Equal(next, P.CurrRoom);
                if (next.Type == type) return play;
                // Only battles need winning before moving on.
                if (next.Type != RoomType.NormalBattle && next.Type != RoomType.AdvancedBattle) continue;
                play.Run("call BuffDebuffWatcher TestButton"); // it gives Kindled Care: held, it rises a level and says so
                // GameObject.Find returns only active objects, so the message is closed only when
                // it is shown.
                if (UnityEngine.GameObject.Find("ConfirmAndMessage/MessagePanel") != null) play.Run("call ConfirmAndMessage/MessagePanel/Button ClickMsgBoxButton");
                play.Run("call BattleRoom/Panel/ResultPanelWin/Button ButtonClick_WinPanel");
                while (UnityEngine.GameObject.Find("LightGraceProvider/Panel") != null) play.Run("call LightGraceProvider/Panel/List/0 Click");
            }
        }

        /// <summary>Plays rounds (the commands, then the end of the round) and returns the console.</summary>
        static string Rounds(Play play, int n, params string[] each)
        {
            // The round end is appended to the commands, so it runs last in each round.
            for (int i = 0; i < n; i++) play.Run(each.Append("call BattleRoom/Panel/RoundEndButton RoundEnd").ToArray());
            return play.Show("BattleRoom/Panel/ScrollView");
        }

        [Fact]
        public void SpyerGlaresPiercesAndWatches()
        {
            var play = Fight(RoomType.NormalBattle, 14);
            // Seed 14 gives the Spyer; its first round places one damage-up buff on it.
            Assert.Contains("Spyer uses Watch from the Dark", Rounds(play, 1));
            Assert.Single(M.BuffMng.GetAllBuffByTag(BuffDebuffTag.Spyer_DmgUp));
            string console = Rounds(play, 5);
            Assert.Contains("Spyer uses Glare", console);
            Assert.Contains("Spyer uses Piercing Gaze", console);
            Assert.Single(P.BuffMng.GetAllDebuffByTag(BuffDebuffTag.Spyer_AtkDown));
        }

        [Fact]
        public void StrangeBirdHidesThenStealsTwoStats()
        {
            var play = Fight(RoomType.NormalBattle, 1);
            string console = Rounds(play, 2);
            Assert.Contains("hides behind a secret feather", console);
            Assert.Contains("Strange Bird uses Plunder", console);
            // Two thefts, so the bird ends with exactly two stat buffs above zero.
            Assert.Equal(2, Regex.Matches(console, "The Strange Bird steals").Count);
            Assert.Equal(2, M.BuffMng.BuffLists.Count(l => l.GetSum() > 0));
            var monster = M.CurrentMonster; // what it gains is what you lose, measured before the cut
            foreach (var (buff, debuff, yours, its) in new[] { (NewBuffType.Atk, NewDebuffType.Atk, P.BasicATK, monster.Atk), (NewBuffType.Hp, NewDebuffType.Hp, P.BasicMaxHp, monster.Hp),
                (NewBuffType.PDef, NewDebuffType.PDef, P.BasicPhyDef, monster.PhyDef), (NewBuffType.MDef, NewDebuffType.MDef, P.BasicMagDef, monster.MagDef) })
                Assert.Equal(yours * P.BuffMng.GetDebuffSum(debuff), its * M.BuffMng.GetBuffSum(buff), 0.1f);
            Assert.Contains("Strange Bird uses Peck", Rounds(play, 1));
        }

        [Fact]
        public void MushroomFeedsOnItsSporesOnlyBelowHalfHp()
        {
            var play = Fight(RoomType.NormalBattle, 9);
            Rounds(play, 1); // the slash is cooling down in the first round
            string console = Rounds(play, 2, Slash);
            Assert.Contains("Spores take root on you.", console);
            // Spores build up on the player while the mushroom stays above half HP.
            Assert.Contains("Mushroom uses Spore Burst! 7 spores burst on you.", console);
            Assert.DoesNotContain("feasts", console);
            Assert.True(M.CurrHp * 2 > M.GetFinalMaxHp());
            // One more slash brings it below half HP, where it eats the spores, removing the
            // status from the player.
            Assert.Contains("Mushroom feasts on 7 spores and heals.", Rounds(play, 1, Slash));
            Assert.False(P.StatusMng.IsStatusExisting(StatusType.Mushroom));
        }

        [Fact]
        public void WhisperFogDimsSeepsVeilsAndMurmurs()
        {
            var play = Fight(RoomType.NormalBattle, 0);
            // Seed 0 gives the Whisper Fog, which dims light restore in round one and uses all
            // three other skills in the next three rounds.
            Assert.Contains("Whisper Fog uses Dimming Whisper", Rounds(play, 1));
            Assert.Single(P.BuffMng.GetAllDebuffByTag(BuffDebuffTag.WhisFog_LVRestoreDown));
            string console = Rounds(play, 3);
            foreach (string skill in new[] { "Murmur", "Seep", "Veil" }) Assert.Contains("Whisper Fog uses " + skill, console);
            Assert.Equal(0.07f, M.BuffMng.GetBuffSum(NewBuffType.ShadowValueRestore), 3); // seeped at 68 of 100 light: 5% and 1% for each 15% the lamp lacks
            Assert.Single(M.BuffMng.GetAllBuffByTag(BuffDebuffTag.WhisFog_TakeDMGDown));
        }

        [Fact]
        public void LostChapterChargesItsVerseAndReads()
        {
            var play = Fight(RoomType.NormalBattle, 4);
            Assert.Contains("Lost Chapter begins to chant a forbidden verse.", Rounds(play, 1));
            string console = Rounds(play, 1);
            Assert.Contains("The Lost Chapter chants its forbidden verse...", console);
            Assert.Contains("The forbidden verse is complete!", console);
            Assert.Contains("The Lost Chapter reads of", Rounds(play, 2));
            Assert.NotEmpty(M.BuffMng.GetAllBuffByTag(BuffDebuffTag.LostChapter_Read));
        }

        [Fact]
        public void NorthWellShieldWardsAndIsWeakenedWhenTheWardBreaks()
        {
            var play = Fight(RoomType.AdvancedBattle, 1);
            Assert.Contains("The North Well Shield raises its ward.", Rounds(play, 1));
            // The ward is 20% of max HP, rounded up: at 131 max HP, 27.
            Assert.Equal(UnityEngine.Mathf.CeilToInt(0.2f * M.GetFinalMaxHp()), M.ShieldMng.GetShieldSum());
            Assert.Single(M.BuffMng.GetAllBuffByTag(BuffDebuffTag.NWS_DmgUp));
            // The first slash does not break the ward; the second does, weakening the monster and
            // removing its damage-up buff.
            Assert.Contains("The North Well Shield crashes down behind its ward!", Rounds(play, 1, Slash));
            string console = Rounds(play, 1, Slash);
            Assert.Contains("The ward shatters!", console);
            Assert.True(M.StatusMng.IsStatusExisting(StatusType.NWS_Weakness));
            Assert.Empty(M.BuffMng.GetAllBuffByTag(BuffDebuffTag.NWS_DmgUp));
            Assert.Contains("North Well Shield weakly uses Still Water.", console);
            // The weakness wears off within three more rounds.
            Assert.Contains("North Well Shield recovers from its weakness.", Rounds(play, 3));
        }

        [Fact]
        public void ShadowServerCagesLightAndFeedsOnIt()
        {
            var play = Fight(RoomType.AdvancedBattle, 5);
            string console = Rounds(play, 4);
            Assert.Contains("You are locked in a light cage!", console);
            Assert.Contains("The light cage takes", console);
            Assert.Contains("The Shadow Server begins to feed on the caged light.", console);
            Assert.Contains("The Shadow Server absorbs 10.4 caged light", console);
            Assert.Contains("The Shadow Server absorbs 8.2 caged light", console);
            Assert.Equal((10.4f + 8.2f) * 0.01f, M.BuffMng.GetBuffSum(NewBuffType.Atk), 3); // 1% Attack for each light absorbed
            // its Cage Guard shield is its own, not the Knight's blessed shield
            Assert.Contains("Shadow Server uses Cage Guard.", console);
            Assert.DoesNotContain("A blessed shield", console);
            Assert.False(P.StatusMng.IsStatusExisting(StatusType.Knight_InDefence));
        }

        [Fact]
        public void ShadowStoneEngraverCarvesShadowIntoItsStone()
        {
            var play = Fight(RoomType.AdvancedBattle, 0);
            string console = Rounds(play, 3);
            Assert.Contains("Shadow Stone Engraver uses Engraver's Trance, absorbing 39.4 shadow and paying 25 HP.", console);
            Assert.Contains("The engraver carves 19.7 shadow into the stone.", console);
            Assert.Contains("The trance ends.", console);
            // After three rounds, the stone's stored value is above 90.
            Assert.True(M.StatusMng.GetStatus(StatusType.SE_Skillstone).FloatParameter > 90);
        }

        [Fact]
        public void MagicBookGathersAStarlightShieldDrainsLifeAndMisreadsInBreakdown()
        {
            var play = Fight(RoomType.Boss, 43);
            // Each round of the plan cuts the shadow before slashing.
            string[] plan = Cut.Append(Slash).ToArray();
            Rounds(play, 1, Cut); // the slash is cooling down in the first round
            string console = Rounds(play, 3, plan);
            Assert.Contains("[Round 1] The Magic Book turns to the β script.", console);
            Assert.Contains("[Round 4] β: a starlight shield surrounds the book.", console);
            Assert.Contains("[Round 4] The starlight shield turns your lamp away; the shadow cannot be cut.", console);
            Rounds(play, 1, plan);
            int hp = M.CurrHp;
            console = Rounds(play, 1, plan); // the shield takes the slash; three spells drain 7 each
            Assert.Contains("[Round 6] β: the spell drains 7 life for the book.", console);
            Assert.Equal(hp + 3 * 7, M.CurrHp);
            // worn to 0 the shield shatters: the lamp cuts again and the breakdown in β misreads
            console = Rounds(play, 4, plan);
            Assert.Contains("[Round 9] The starlight shield shatters.", console);
            Assert.Contains("[Round 10] The Magic Book misreads! Every β spell loses its power.", console);
            Assert.NotEqual(StatusType.MB_Beta, MagicBook.CurrSpellForm());
        }

        [Fact]
        public void TideBreakdownAndItsResistance()
        {
            var play = Fight(RoomType.NormalBattle, 14);
            // The LV3 hint sits at 183 times the second level requirement: at 0.5, y = 91.5.
            Assert.Equal(183 * M.CurrentMonster.ShadowLevelReqList[1], UnityEngine.GameObject.Find("BattleRoom/Panel/ShadowBar/ShadowLevelHint/LV3").transform.localPosition.y);
            Rounds(play, 4, Cut);
            // Four rounds of cuts count the shadow back to 4; the fifth brings the tide.
            Assert.Equal(4, M.StatusMng.GetStatus(StatusType.ShadowBackCount).IntParameter);
            string console = Rounds(play, 1, Cut);
            Assert.Contains("Shadow tide! Spyer surges with power for 2 rounds.", console);
            Assert.Contains("The shadow deepens to level 2.", console);
            // The tide gives the monster 50% less damage taken.
            Assert.Equal(0.5f, M.BuffMng.GetBuffSum(NewBuffType.TakeDmgDown));
            console = Rounds(play, 1, Cut);
            Assert.Contains("The shadow recedes to level 1.", console);
            Assert.Contains("Spyer breaks down and takes more damage!", console);
            Assert.Contains("Spyer is broken down and cannot act.", console);
            console = Rounds(play, 2, Cut);
            Assert.Contains("Spyer is broken down; its shadow cannot recover.", console);
            Assert.Contains("The monster recovers from its breakdown.", console);
            // After the breakdown ends, resistance to another breakdown lasts 3 rounds.
            Assert.Equal(3, M.StatusMng.GetStatus(StatusType.BreakDownResistance).Duration);
            console = Rounds(play, 4, Cut);
            Assert.Contains("The shadow tide ebbs away.", console);
            // The console holds the whole log, and the tide came only once.
            Assert.Single(Regex.Matches(console, "Shadow tide!"));
        }

        [Theory]
        [InlineData(RoomType.NormalBattle, 4, 7, "The verse breaks apart and strikes the Lost Chapter itself!", true)]
        [InlineData(RoomType.AdvancedBattle, 5, 4, "The feast is broken! The caged light pours into your skill stones.", true)]
        [InlineData(RoomType.AdvancedBattle, 1, 3, "North Well Shield's ward holds; it does not break down.", false)]
        [InlineData(RoomType.AdvancedBattle, 0, 6, "The shadow recedes to level 1.", false)]
        public void AFallingShadowBreaksDownOrIsResisted(RoomType type, int seed, int round, string line, bool breaks)
        {
            var play = Fight(type, seed);
            Rounds(play, round - 1);
            Assert.Contains(line, Rounds(play, 1, Cut));
            Assert.Equal(breaks, M.StatusMng.IsStatusExisting(StatusType.BreakDown));
        }

        [Fact]
        public void MagicBookDelaysItsGatheringOneRoundWhenItsBreakdownIsResisted()
        {
            var play = Fight(RoomType.Boss, 2);
            string console = "";
            // Each of eight rounds first repeats a partial cut (lamp taken, dragged in, one move)
            // until the shadow level is 1, then ends the round. console keeps the log after the
            // last round.
            for (int i = 0; i < 8; i++, console = Rounds(play, 1))
                while (M.CurrShadowLevel > 1) play.Run(Cut.Take(3).ToArray());
            Assert.Contains("The gathering collapses!", console);
            Assert.Single(Regex.Matches(console, "delays the gathering"));
            // The resisted breakdown in round 6 delays the gathering, which completes in round 9.
            Assert.Contains("[Round 6] The falling shadow delays the gathering by 1 round.", console);
            Assert.Contains("[Round 9] The gathering is complete!", console);
        }
    }
}
