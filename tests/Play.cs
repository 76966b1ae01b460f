using System.Linq;
using System.Text.RegularExpressions;
using TinyLight.Example;
using Xunit;

namespace TinyLight.Tests
{
    /// <summary>Drives the game through the start's Host, as a player types commands.</summary>
    public class Play
    {
        public readonly Host Host = new Host();

        /// <summary>What the start says when it refuses a command: a mistyped one, or a click, pointer or contact that does nothing.</summary>
        static readonly Regex Refusal = new Regex("(?m)^(nothing found at|no method |not a |unknown command|an object path is needed|a method is needed)|: nothing happens$");

        /// <summary>Runs the lines and returns what they printed; no script may throw and no line be refused on the way
        /// (a test that means a refusal runs its line through Host.Run).</summary>
        public string Run(params string[] lines)
        {
            // Lines run in order, but refusals and exceptions are checked only after all of them
            // ran, so a failure in an early line still lets the later ones run first.
            string output = string.Concat(lines.Select(Host.Run));
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotMatch(Refusal, output);
            return output;
        }

        /// <summary>From the title to the Start scene with a named player of that class.</summary>
        public Play NewPlayer(string toggle = "PhyToggle", string name = "Arthur")
        {
            // playerInfo is static and outlives a test; without this reset, IntoCave would skip
            // the lamp a previous test took.
            PlayerInfoHolder.playerInfo.HasTakenLamp = false;
            // The toggle is switched on before its handler runs; PhyToggle calls ClickPhy, and any
            // other toggle calls ClickMag.
            Run("input GameStart/ButtonLayer2/" + toggle + " true", "call GameStart/ButtonLayer2/" + toggle + " Click" + (toggle == "PhyToggle" ? "Phy" : "Mag"),
                "call GameStart/ButtonLayer2/Confirm ClickConfirm");
            while (!Example.Host.Lookup("StoryReader/AskForName").activeSelf) Run("call StoryReader/Background ClickText");
            Run("input StoryReader/AskForName/InputField " + name, "call StoryReader/AskForName/Confirm ClickConfirm");
            ReadToTheEnd();
            // The first tutorial opens when the story ends; hiding it leaves the scene free for
            // the test.
            Run("call Settings/Tutorial1 SetActive false");
            return this;
        }

        /// <summary>From the Start scene into the cave: the lamp is taken if it is still there, and the Map scene loads.</summary>
        public Play IntoCave()
        {
            if (!PlayerInfoHolder.playerInfo.HasTakenLamp)
            {
                // Stepping into the lamp's trigger and pressing F opens its story, which has to be
                // read before the player walks again.
                Run("enter Player Lamp", "key F");
                ReadToTheEnd();
            }
            // The cave asks for confirmation before the Map scene loads.
            Run("enter Player Cave", "key F", "call ConfirmAndMessage/ConfirmPanel/ConfirmButton ClickCfmBoxButton");
            return this;
        }

        /// <summary>Clicks a room linked to the current one of that type, if there is one.</summary>
        public bool Enter(TinyLightEnum.RoomType type)
        {
            // LinkingRoom may hold null entries; the first room of the type is used.
            Room room = PlayerInfoHolder.gamingPlayer.CurrRoom.LinkingRoom.Find(r => r != null && r.Type == type);
            if (room == null) return false;
            Run("call MapLevel1/MapPanel/Rooms/" + MapController.GetGOFromRoom(room).name + " ClickRoom");
            return true;
        }

        /// <summary>Clicks through the open story.</summary>
        public void ReadToTheEnd()
        {
            while (Example.Host.Lookup("StoryReader/Background").activeSelf) Run("call StoryReader/Background ClickText");
        }

        /// <summary>
        /// Runs outside Run, so this output is never checked for refusals or exceptions.
        /// </summary>
        public string Show(string path = "") => Host.Run("show " + path);
    }
}
