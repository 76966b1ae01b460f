/*
 * Redraws the player's battle health bar and number, refreshes the level-1 map corner info box,
 * and signals a loss to BattleRoom once current HP is zero or below.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerHpObserver : Observer
{
    public PlayerHpObserver()
    {
    }
    public override void Response()
    {
        GameObject hpBar = GameObject.Find("BattleRoom/Panel/PlayerHp/Bar");
        // Max is assigned before value since the Slider clamps value to its range; the bar caps at
        // max HP, but the text shows raw CurrHp.
        hpBar.GetComponent<Slider>().maxValue = PlayerInfoHolder.gamingPlayer.GetMaxHp();
        hpBar.GetComponent<Slider>().value = PlayerInfoHolder.gamingPlayer.CurrHp >
            PlayerInfoHolder.gamingPlayer.GetMaxHp() ? PlayerInfoHolder.gamingPlayer.GetMaxHp() : PlayerInfoHolder.gamingPlayer.CurrHp;
        GameObject hpValueText = GameObject.Find("BattleRoom/Panel/PlayerHp/ValueText");
        hpValueText.GetComponent<TextMeshProUGUI>().text = PlayerInfoHolder.gamingPlayer.CurrHp.ToString();
        GameObject.Find("MapLevel1/MapPanel/CornerInfoBox").SendMessage("UpdateHealth");
        if (PlayerInfoHolder.gamingPlayer.CurrHp <= 0)
        {
            GameObject.Find("BattleRoom").SendMessage("BattleResultLose");
        }
    }

    public override void Response(object o)
    {
    }
}
