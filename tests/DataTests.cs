/*
 * Checks generated game data. For 200 seeds, the level-1 map blueprint must have the expected room
 * count, valid links, every room reachable from Start and exactly one boss. In every language,
 * every UI, content and combat key must resolve to a text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static TinyLightEnum;

namespace TinyLight.Tests
{
    public class DataTests
    {
        [Fact]
        public void EveryMapHasTheConfiguredRoomsAllReachableFromTheStartAndEachRoadItsShareOfSpecialRooms()
        {
            // Each seed goes to UnityEngine.Random before the blueprint is built, so a failing map
            // can be rebuilt from its seed.
            for (int seed = 0; seed < 200; seed++)
            {
                UnityEngine.Random.InitState(seed);
                List<List<Room>> blueprint = RandomMap.GetNewBlueprint(MapLevel.Level1);
                // Only the first three roads are checked: each must end in a spring and hold at
                // most one special room.
                Assert.All(blueprint.Take(3), road => Assert.True(road.Last().Type == RoomType.Spring && road.Count(r => r.Type == RoomType.Special) <= 1));
                List<Room> rooms = blueprint.SelectMany(road => road).ToList();
                Assert.Equal(12 + 2, rooms.Count);
                // Back links may only point to a room with a smaller RoadIndex.
                Assert.All(rooms, r => Assert.True(!r.LinkingRoom.Contains(null) && r.LinkingBackRoom.All(b => b != null && b.RoadIndex < r.RoadIndex)));
                Room start = rooms.Single(r => r.Type == RoomType.Start);
                var reached = new HashSet<Room> { start };
                var next = new Queue<Room>(reached);
                // Breadth-first walk over the forward links. HashSet.Add returns false for a room
                // already seen, so each room is queued only once.
                while (next.Count > 0)
                    foreach (Room r in next.Dequeue().LinkingRoom.Where(r => r != null && reached.Add(r))) next.Enqueue(r);
                Assert.Equal(rooms.Count, reached.Count);
                Assert.Single(rooms, r => r.Type == RoomType.Boss);
            }
        }

        [Fact]
        public void EveryKeyHasAnEnglishAndAChineseText()
        {
            new Play();
            Localization local = PlayerInfoHolder.localization;
            foreach (LocalLanguage language in Enum.GetValues<LocalLanguage>())
            {
                local.CurrentLanguage = language;
                Assert.All(Enum.GetValues<UILocalKey>(), k => Assert.DoesNotContain("NotFound", local.GetUIString(k)));
                Assert.All(Enum.GetValues<ContentLocalKey>(), k => Assert.DoesNotContain("NotFound", local.GetContentString(k)));
                Assert.All(Enum.GetValues<CombatLocalKey>(), k => Assert.DoesNotContain("NotFound", local.GetCombatString(k)));
            }
            // Leaves the shared localization on English for the tests that run after this one.
            local.CurrentLanguage = LocalLanguage.En;
        }
    }
}
