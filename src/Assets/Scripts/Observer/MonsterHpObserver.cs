/*
 * Redraws the monster's health bar and number from the shared monster holder, and signals a win to
 * the BattleRoom object once current HP is zero or below.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MonsterHpObserver : Observer
{
    public MonsterHpObserver()
    {
    }
    public override void Response()
    {
        GameObject hpValueText = GameObject.Find("BattleRoom/Panel/MonsterHp/ValueText");
        GameObject hpBar = GameObject.Find("BattleRoom/Panel/MonsterHp/Bar");
        if (BattleRoomFunction.monsterHolder.CurrHp <= 0)
        {
            hpBar.GetComponent<Slider>().value = 0;
            GameObject.Find("BattleRoom").SendMessage("BattleResultWin");
        }
        else
        {
            // maxValue is set before value because a Unity Slider clamps value to its range; the
            // bar is capped at max HP, while the text always shows the raw CurrHp.
            hpBar.GetComponent<Slider>().maxValue = BattleRoomFunction.monsterHolder.GetFinalMaxHp();
            hpBar.GetComponent<Slider>().value = BattleRoomFunction.monsterHolder.CurrHp >
                BattleRoomFunction.monsterHolder.GetFinalMaxHp() ?
                BattleRoomFunction.monsterHolder.GetFinalMaxHp() :
                BattleRoomFunction.monsterHolder.CurrHp;
        }
        hpValueText.GetComponent<TextMeshProUGUI>().text = BattleRoomFunction.monsterHolder.CurrHp.ToString();
    }

    public override void Response(object o)
    {
    }
}
