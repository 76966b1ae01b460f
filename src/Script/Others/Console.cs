/*
 * Writes combat log lines into a TextMeshPro text inside a scroll view; ConsoleInit must run on an
 * instance before Write, which appends a round-numbered line and scrolls to the bottom.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TinyLightEnum;

public class Console
{
    private TextMeshProUGUI consoleText;
    private ScrollRect scrollRect;
    private Console() { }
    /// <summary>
    /// Each call returns a fresh object, so only the instance that ran ConsoleInit has its
    /// components set.
    /// </summary>
    public static Console GetInstance()
    {
        return new Console();

    }

    public void ConsoleInit()
    {
        scrollRect = GameObject.Find("BattleRoom/Panel/ScrollView").GetComponent<ScrollRect>();
        consoleText = GameObject.Find("Console").GetComponent<TextMeshProUGUI>();
        consoleText.text = PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Console_Start);
    }
    public void Write(string str)
    {
        consoleText.text = consoleText.text + "\n" + string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Console_Round), BattleRoomFunction.roundCounter.GetRoundNum()) + str;
        scrollRect.verticalNormalizedPosition = 0;
    }

}
