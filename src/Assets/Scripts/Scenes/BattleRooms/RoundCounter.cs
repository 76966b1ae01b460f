/*
 * Counts battle rounds and shows the count in the text object tagged "RoundCounter". GetInstance
 * returns a new counter on each call, so callers must keep the instance they get. roundText is
 * only assigned in Reset, so Reset must run before NextRound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoundCounter
{
    private int roundNum;
    private TextMeshProUGUI roundText;

    private RoundCounter()
    {
        roundNum = 1;
    }

    /// <summary>
    /// 获取实例
    /// </summary>
    public static RoundCounter GetInstance()
    {
        return new RoundCounter();
    }

    /// <summary>
    /// 重置轮数
    /// </summary>
    public void Reset()
    {
        roundNum = 1;
        // The text is looked up on every Reset, so a counter kept across scenes picks up the
        // current scene's tagged text.
        roundText = GameObject.FindGameObjectWithTag("RoundCounter").GetComponent<TextMeshProUGUI>();
        roundText.text = roundNum.ToString();
    }

    /// <summary>
    /// 进入下一轮
    /// </summary>
    public void NextRound()
    {
        roundNum += 1;
        roundText.text = roundNum.ToString();
    }

    /// <summary>
    /// 获取当前轮次
    /// </summary>
    /// <returns> 轮次值 </returns>
    public int GetRoundNum()
    {
        return roundNum;
    }
}
