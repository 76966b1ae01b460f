using TinyLight.Example;
using UnityEngine;
using Xunit;

namespace TinyLight.Tests
{
    public class TitleAndStartTests
    {
        [Fact]
        public void SampleSessionNamesTheKnight()
        {
            var play = new Play();
            Assert.Contains("GameStart_PhyLable: Knight", play.Show("GameStart"));
            play.NewPlayer(name: "Arthur");
            Assert.Equal("Arthur", PlayerInfoHolder.playerInfo.PlayerName);
            Assert.Equal(TinyLightEnum.PlayerStyle.Knight, PlayerInfoHolder.playerInfo.Style);
        }

        [Fact]
        public void EnteringTheCaveStartsARunOnTheMap()
        {
            var play = new Play().NewPlayer().IntoCave();
            Assert.Equal(TinyLightEnum.RoomType.Start, PlayerInfoHolder.gamingPlayer.CurrRoom.Type);
            Assert.True(play.Enter(TinyLightEnum.RoomType.NormalBattle) || play.Enter(TinyLightEnum.RoomType.Special) || play.Enter(TinyLightEnum.RoomType.AdvancedBattle));
        }
    }
}
