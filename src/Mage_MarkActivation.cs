/*
 * Defines a mage skill stone that deals magic damage scaled by its charge level and stacks a mark
 * status on the current monster. The private constructor fixes the charge requirements and
 * cooldown and reads the stone's level from the skill stone manager, and GetObject is the only way
 * to create an instance. SkillStoneFunction reads CurrChargeLevel to pick its damage and debuff
 * rates, while the manager raises that level when charging and resets it after each use.
 * PrintDescription shows the same rates as text, with the current level highlighted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Mage_MarkActivation : SkillStone
{
    // Private Attributes
    private TinyLightEnum.MageSkillStone tag;
    private int skillStoneLevel;
    private int maxChargeLevel;
    private List<float> chargeReqList;
    private int defCoolDown;
    private float currChargeValue;
    private int currChargeLevel;
    private int currCoolDown;

    // Public Attributes
    public override object EnumTag
    {
        get { return tag; }
    }
    public override int SkillStoneLevel
    {
        get { return skillStoneLevel; }
    }
    public override int MaxChargeLevel
    {
        get { return maxChargeLevel; }
    }
    public override List<float> ChargeReqList
    {
        get { return chargeReqList; }
    }
    public override int DefCoolDown
    {
        get { return defCoolDown; }
    }
    public override float CurrChargeValue
    {
        get { return currChargeValue; }
        set { currChargeValue = value; }
    }
    public override int CurrChargeLevel
    {
        get { return currChargeLevel; }
        set { currChargeLevel = value; }
    }
    public override int CurrCoolDown
    {
        get { return currCoolDown; }
        set { currCoolDown = value; }
    }

    // Constructors
    private Mage_MarkActivation()
    {
        tag = TinyLightEnum.MageSkillStone.MarkActivation;
        // Copied once at construction, so a later change to the manager's MarkActivationLevel does
        // not reach an instance that already exists.
        skillStoneLevel = PlayerInfoHolder.skillStoneManager.MarkActivationLevel;
        maxChargeLevel = 3;

        // One requirement per charge step: 5 to go from level 0 to 1, 6 to reach 2 and 7 to reach
        // 3, so 18 in total from empty to MaxChargeLevel.
        chargeReqList = new List<float> { 5, 6, 7 };

        defCoolDown = 2;

        currChargeValue = 0;
        currChargeLevel = 0;
        currCoolDown = 0;
    }
    /// <summary>
    /// Each call builds a new instance with charge value, charge level and cooldown all at zero.
    /// </summary>
    public static Mage_MarkActivation GetObject()
    {
        return new Mage_MarkActivation();
    }

    // Methods
    public override void SkillStoneFunction()
    {
        // Both lists hold four entries, one per charge level 0 to 3, and must stay in step with
        // the text built in GetPara1 and GetPara2.
        List<float> valueList = new List<float> { 0.5f, 0.6f, 0.65f, 0.7f };
        List<float> reduceRateList = new List<float> { 0.01f, 0.02f, 0.024f, 0.028f };
        // Damage is the level's ratio times final attack times the damage-up rate; at charge level
        // 2 with attack 100 and rate 1.0 that is 0.65 × 100 × 1.0 = 65.
        Damage damage = new Damage(TinyLightEnum.DamageSource.Player, TinyLightEnum.DamageType.Mag, true, valueList[CurrChargeLevel] * PlayerInfoHolder.gamingPlayer.GetFinalAtk() * PlayerInfoHolder.gamingPlayer.GetPlayerDMGUpRate());
        
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Use), PlayerInfoHolder.playerInfo.PlayerName, PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Mage_MAName)));
        BattleRoomFunction.monsterHolder.ReceiveDamage(damage);
        int tempStatusParameter = 0;
        // The mark's integer parameter counts stacks: a new mark starts at 2 and each use below 5
        // adds 2, so successive uses give 2, 4, 6 and then trigger the debuff.
        if (BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.Mage_MLMark) != null)
        {
            tempStatusParameter = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.Mage_MLMark).IntParameter;
            if (tempStatusParameter < 5)
            {
                BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.Mage_MLMark).SetIntParameter(tempStatusParameter + 2);
            }
            else
            {
                // At 5 or more the stacks stop growing and each use instead adds a magic defence
                // debuff of rate times stacks; with 6 stacks at charge level 0 that is 0.01 × 6 =
                // 0.06.
                BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.MDef, reduceRateList[CurrChargeLevel] * tempStatusParameter, 1);
            }
        }
        else
        {
            BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.Mage_MLMark));
            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.Mage_MLMark).SetIntParameter(2);
        }
        // Runs after the damage and the mark change, with the same Damage object the monster
        // received.
        PlayerInfoHolder.gamingPlayer.LightGraceMng.OnPlayerDealDMG(damage);
    }
    public override string PrintDescription()
    {
        return string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Mage_MADes), GetPara1(), GetPara2());
    }

    // Helper Methods
    private string GetPara1()
    {
        // Stays as the returned text when the charge level is outside 0 to 3.
        string printPara = "Para1NotFound";

        // Highlights the current charge level with a rich-text color tag; the figures match
        // valueList in SkillStoneFunction.
        switch (currChargeLevel)
        {
            case 0: printPara = "<color=green>50%</color> / 60% / 65% / 70%"; break;
            case 1: printPara = "50% / <color=green>60%</color> / 65% / 70%"; break;
            case 2: printPara = "50% / 60% / <color=green>65%</color> / 70%"; break;
            case 3: printPara = "50% / 60% / 65% / <color=green>70%</color>"; break;
        }

        return printPara;
    }
    private string GetPara2()
    {
        string printPara = "Para2NotFound";

        // Same layout as GetPara1, with the percentages taken from reduceRateList.
        switch (currChargeLevel)
        {
            case 0: printPara = "<color=green>1%</color> / 2% / 2.4% / 2.8%"; break;
            case 1: printPara = "1% / <color=green>2%</color> / 2.4% / 2.8%"; break;
            case 2: printPara = "1% / 2% / <color=green>2.4%</color> / 2.8%"; break;
            case 3: printPara = "1% / 2% / 2.4% / <color=green>2.8%</color>"; break;
        }

        return printPara;
    }
    public override string GetName()
    {
        return PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Mage_MAName);
    }
}
