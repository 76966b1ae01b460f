/*
 * Plays the title menu and the Start scene through Play's commands, then checks the resulting
 * state through Host.Lookup, Unity components and the PlayerInfoHolder fields. Most tests begin
 * with a fresh Play and call NewPlayer to reach the Start scene with a named Knight. The tests
 * then assert on animation speeds, active flags, Time.timeScale, the active scene's name and the
 * text that Show prints.
 */
using System;
using TinyLight.Example;
using UnityEngine;
using Xunit;

namespace TinyLight.Tests
{
    public class TitleAndStartTests
    {
        /// <summary>
        /// Finds the object at the same slash path used in the command strings and returns its
        /// component of type T.
        /// </summary>
        static T Get<T>(string path) => Host.Lookup(path).GetComponent<T>();

        [Fact]
        public void TitleMenuShowsConfirmOnlyWhileAClassIsPickedAndQuitAsksFirst()
        {
            var play = new Play();
            play.Run("call GameStart/ButtonLayer2/Return ClickBack");
            // Reading the clip state's speed tells which way the menu animation runs: Return sets
            // it to -1 (backwards) and Start sets it to 1.
            Assert.Equal(-1f, Get<Animation>("GameStart")["GameStart"].speed);
            play.Run("call GameStart/ButtonLayer1/StartButton ClickStart");
            Assert.Equal(1f, Get<Animation>("GameStart")["GameStart"].speed);
            // Each toggle's value is set with input before its click handler is called, just as a
            // player's click would change the value and fire the handler.
            play.Run("input GameStart/ButtonLayer2/PhyToggle true", "call GameStart/ButtonLayer2/PhyToggle ClickPhy");
            Assert.True(Host.Lookup("GameStart/ButtonLayer2/Confirm").activeSelf);
            play.Run("input GameStart/ButtonLayer2/MagToggle true", "call GameStart/ButtonLayer2/MagToggle ClickMag");
            // Picking Mag clears Phy, so only one class is picked at a time. Unticking Mag
            // afterwards leaves no class picked, and Confirm hides again.
            Assert.False(Get<UnityEngine.UI.Toggle>("GameStart/ButtonLayer2/PhyToggle").isOn);
            play.Run("input GameStart/ButtonLayer2/MagToggle false", "call GameStart/ButtonLayer2/MagToggle ClickMag");
            Assert.False(Host.Lookup("GameStart/ButtonLayer2/Confirm").activeSelf);
            play.Run("call GameStart/ButtonLayer1/ExitButton ClickExit");
            Assert.Contains("Quit the game?", play.Show("ConfirmAndMessage"));
            // Quit stays false until the confirm panel's button is clicked, so Exit only asks
            // first.
            Assert.False(play.Host.Quit);
            play.Run("call ConfirmAndMessage/ConfirmPanel/ConfirmButton ClickCfmBoxButton");
            Assert.True(play.Host.Quit);
        }

        [Fact]
        public void AnEmptyNameIsRefusedAndANameIsKeptForTheNextStory()
        {
            var play = new Play();
            // The name step is driven by hand here instead of through NewPlayer, so that an empty
            // name can be confirmed first.
            play.Run("input GameStart/ButtonLayer2/PhyToggle true", "call GameStart/ButtonLayer2/PhyToggle ClickPhy", "call GameStart/ButtonLayer2/Confirm ClickConfirm");
            Assert.Equal("Start", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            while (!Host.Lookup("StoryReader/AskForName").activeSelf) play.Run("call StoryReader/Background ClickText");
            // Confirming with nothing typed shows a message. That message box is dismissed before
            // the name is typed and confirmed again.
            play.Run("call StoryReader/AskForName/Confirm ClickConfirm");
            Assert.Contains("Please enter a name.", play.Show("ConfirmAndMessage/MessagePanel"));
            play.Run("call ConfirmAndMessage/MessagePanel/Button ClickMsgBoxButton", "input StoryReader/AskForName/InputField Arthur",
                "call StoryReader/AskForName/Confirm ClickConfirm");
            Assert.Equal("Arthur", PlayerInfoHolder.playerInfo.PlayerName);
            // PhyToggle leads to the Knight style.
            Assert.Equal(TinyLightEnum.PlayerStyle.Knight, PlayerInfoHolder.playerInfo.Style);
            // Show prints "path: text" lines, and the left talker's name already carries the typed
            // name.
            Assert.Contains("TalkerLeft/Name: Arthur", play.Show("StoryReader"));
            while (Host.Lookup("StoryReader/Background").activeSelf) play.Run("call StoryReader/Background ClickText");
            // Tutorial1 opens once the story ends. NewPlayer hides it afterwards.
            Assert.True(Host.Lookup("Settings/Tutorial1").activeSelf);
        }

        [Fact]
        public void StoryPagesTurnTheTipHidesOnTheLastAndCloseGivesWalkingBack()
        {
            // After NewPlayer the story background is closed, yet walking stays off until
            // StoryReader's Close is called.
            var play = new Play().NewPlayer();
            Assert.False(Get<Movement2D>("Player").enabled);
            play.Run("call StoryReader Close");
            Assert.True(Get<Movement2D>("Player").enabled);
            play.Run("enter Player Lamp", "key F");
            Assert.False(Get<Movement2D>("Player").enabled);
            // The tip shows while pages remain. Once it hides, the last page is still open, and
            // one more click closes the reader and turns walking back on.
            Assert.True(Host.Lookup("StoryReader/Background/Tip").activeSelf);
            while (Host.Lookup("StoryReader/Background/Tip").activeSelf) play.Run("call StoryReader/Background ClickText");
            Assert.True(Host.Lookup("StoryReader/Background").activeSelf);
            play.Run("call StoryReader/Background ClickText");
            Assert.False(Host.Lookup("StoryReader/Background").activeSelf);
            Assert.True(Get<Movement2D>("Player").enabled);
        }

        [Fact]
        public void WalkingTurningAndZooming()
        {
            var play = new Play().NewPlayer();
            // "key E" turns the view, so Horizontal 1 moves the player at speed 0.5 along a
            // direction 45 degrees off. Each axis then gets 0.5 × 0.7071 ≈ 0.354.
            play.Run("call StoryReader Close", "key E", "axis Horizontal 1", "wait 1");
            Vector2 velocity = Get<Rigidbody2D>("Player").velocity; // along the view, turned 45 degrees
            Assert.Equal((0.354f, 0.354f), (MathF.Round(velocity.x, 3), MathF.Round(velocity.y, 3)));
            play.Run("axis Horizontal 0", "wait 0.1");
            Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Player").velocity);
            // The camera rig sits on the player, and the lamp turns by the same 45 degrees as the
            // rig.
            Assert.Equal(Host.Lookup("Player").transform.position, Host.Lookup("CameraRig").transform.position);
            Assert.Equal(45f, Host.Lookup("CameraRig").transform.rotation.eulerAngles.z, 3);
            Assert.Equal(45f, Host.Lookup("Props/Lamp").transform.rotation.eulerAngles.z, 3);
            // A large scroll held for 5 seconds ends at a field of view of 55, compared to whole
            // degrees.
            play.Run("axis Mouse_ScrollWheel 100", "wait 5");
            Assert.Equal(55f, Camera.main.fieldOfView, 0);
        }

        [Fact]
        public void TheCaveRefusesWithoutTheLampAndWithItStartsARun()
        {
            var play = new Play().NewPlayer();
            play.Run("enter Player Cave");
            // Standing in the Cave trigger shows the PlayerInteraction prompt, and leaving it
            // hides the prompt again.
            Assert.True(Get<UnityEngine.UI.Image>("PlayerInteraction").enabled);
            play.Run("key F");
            Assert.Contains("You need a lamp.", play.Show("ConfirmAndMessage"));
            play.Run("call ConfirmAndMessage/MessagePanel/Button ClickMsgBoxButton", "exit Player Cave");
            Assert.False(Get<UnityEngine.UI.Image>("PlayerInteraction").enabled);
            // HasTakenLamp is still false here, so IntoCave takes the lamp before entering.
            play.IntoCave();
            Assert.True(PlayerInfoHolder.playerInfo.HasTakenLamp);
            Assert.Equal("Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(TinyLightEnum.RoomType.Start, PlayerInfoHolder.gamingPlayer.CurrRoom.Type);
            // A run begins in the Start room with full HP and the initial light value.
            Assert.Equal(PlayerInfoHolder.gamingPlayer.GetMaxHp(), PlayerInfoHolder.gamingPlayer.CurrHp);
            Assert.Equal(PlayerInfoHolder.gamingPlayer.GetCurrInitLightValue(), PlayerInfoHolder.gamingPlayer.CurrLightValue);
        }

        [Fact]
        public void SettingsPauseTheStartSceneAndSwitchTheLanguage()
        {
            var play = new Play().NewPlayer();
            // Escape opens the settings panel, stops time with timeScale 0 and turns walking off
            // until Confirm is clicked.
            play.Run("call StoryReader Close", "key Escape");
            Assert.True(Host.Lookup("Settings/Panel").activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.False(Get<Movement2D>("Player").enabled);
            play.Run("input Settings/Panel/Ch true", "call Settings/Panel/Ch ClickLanguageToggle", "call Settings/Panel/ConfirmButton ClickConfirmButton");
            Assert.Equal(1, Time.timeScale);
            Assert.True(Get<Movement2D>("Player").enabled);
            // After Ch is confirmed, the Canvas texts are shown in Chinese.
            Assert.Contains("GameStart_Settings: 设置", play.Show("Canvas"));
            play.Run("call Canvas/SettingsButton ClickButton", "call Settings/Panel/QuitButton ClickSwitch");
            Assert.Contains("退出", play.Show("ConfirmAndMessage"));
            // The quit prompt is closed with SetActive rather than by its button, so that Quit is
            // never triggered before switching back to English.
            play.Run("call ConfirmAndMessage/ConfirmPanel SetActive false", "input Settings/Panel/En true", "call Settings/Panel/En ClickLanguageToggle",
                "call Settings/Panel/ConfirmButton ClickConfirmButton");
            Assert.Contains("GameStart_Settings: Settings", play.Show("Canvas"));
        }
    }
}
