/*
 * Keeps the player's skill stones and moves their charge, charge level and cooldown through
 * battle, reporting each change to three subjects with the stone's list index so their observers
 * can refresh. SetSkillStonePlan picks the stone tags for the player's style and must run before
 * InitializeSkillStoneList, which turns those tags into stone objects; every later method works on
 * that list. Charging spends the player's light value, using a stone returns leftover charge as
 * light, and ReturnLightValue gives back all stored charge at once. The class is a singleton
 * reached through GetInstance.
 */
using System.Collections.Generic;

public class SkillStoneManager
{
    // Private Attributes
    private List<object> skillStonePlan;
    private List<SkillStone> skillStoneList;
    private int determinedSlashLevel;
    private int blessShieldLevel;
    private int lightBladeLevel;
    private int magicOrbLevel;
    private int markActivationLevel;
    private int fullMoonLevel;
    private Subject chargeValueSubject;
    private Subject skillCDSubject;
    private Subject chargeLevelSubject;

    // Public Attributes
    public List<object> SkillStonePlan
    {
        get { return skillStonePlan; }
    }
    public List<SkillStone> SkillStoneList
    {
        get { return skillStoneList; }
    }
    public int DeterminedSlashLevel
    {
        get { return determinedSlashLevel; }
        set { determinedSlashLevel = value; }
    }
    public int BlessShieldLevel
    {
        get { return blessShieldLevel; }
        set { blessShieldLevel = value; }
    }
    public int LightBladeLevel
    {
        get { return lightBladeLevel; }
        set { lightBladeLevel = value; }
    }
    public int MagicOrbLevel
    {
        get { return magicOrbLevel; }
        set { magicOrbLevel = value; }
    }
    public int MarkActivationLevel
    {
        get { return markActivationLevel; }
        set { markActivationLevel = value; }
    }
    public int FullMoonLevel
    {
        get { return fullMoonLevel; }
        set { fullMoonLevel = value; }
    }
    public Subject ChargeValueSubject
    {
        get { return chargeValueSubject; }
    }
    public Subject SkillCDSubject
    {
        get { return skillCDSubject; }
    }
    public Subject ChargeLevelSubject
    {
        get { return chargeLevelSubject; }
    }

    // Singleton Initialize 
    private SkillStoneManager()
    {
        // Every stone level starts at 1; each stone reads its level from here when it is created.
        determinedSlashLevel = blessShieldLevel = lightBladeLevel = 1;
        magicOrbLevel = markActivationLevel = fullMoonLevel = 1;

        // Each subject gets exactly one observer here, and every notify call in this class passes
        // the affected stone's list index.
        chargeValueSubject = new Subject();
        chargeValueSubject.AddObserver(new ChargeValueObserver());
        skillCDSubject = new Subject();
        skillCDSubject.AddObserver(new SkillCDObserver());
        chargeLevelSubject = new Subject();
        chargeLevelSubject.AddObserver(new ChargeLevelObserver());
    }

    // Methods
    public void LoadData()
    {

    }
    public void SetSkillStonePlan()
    {
        // For any other style the plan is left as it was.
        switch(PlayerInfoHolder.playerInfo.Style)
        {
            case TinyLightEnum.PlayerStyle.Knight:
                skillStonePlan = new List<object> 
                { TinyLightEnum.KnightSkillStone.DeterminedSlash, TinyLightEnum.KnightSkillStone.BlessShield, TinyLightEnum.KnightSkillStone.LightBlade };
                break;
            case TinyLightEnum.PlayerStyle.Mage:
                skillStonePlan = new List<object>
                { TinyLightEnum.MageSkillStone.MagicOrb, TinyLightEnum.MageSkillStone.MarkActivation, TinyLightEnum.MageSkillStone.FullMoon };
                break;
            default:
                break;
        }
    }
    public void InitializeSkillStoneList()
    {
        // Rebuilds the list from scratch, so any charge or cooldown held by earlier instances is
        // dropped.
        skillStoneList = new List<SkillStone>();
        foreach (var skillStone in skillStonePlan)
        {
            object tempVal = null;
            switch (PlayerInfoHolder.playerInfo.Style)
            {
                case TinyLightEnum.PlayerStyle.Knight:
                    // Converts the plan entry through its name, so the plan must have been built
                    // for the current style or Enum.Parse will not find the name.
                    tempVal = System.Enum.Parse(typeof(TinyLightEnum.KnightSkillStone), skillStone.ToString());
                    if(tempVal is TinyLightEnum.KnightSkillStone)
                    {
                        switch ((TinyLightEnum.KnightSkillStone)tempVal)
                        {
                            case TinyLightEnum.KnightSkillStone.DeterminedSlash:
                                skillStoneList.Add(Knight_DeterminedSlash.GetObject()); break;
                            case TinyLightEnum.KnightSkillStone.BlessShield:
                                skillStoneList.Add(Knight_BlessShield.GetObject()); break;
                            case TinyLightEnum.KnightSkillStone.LightBlade:
                                skillStoneList.Add(Knight_LightBlade.GetObject()); break;
                        }
                    }
                    break;
                case TinyLightEnum.PlayerStyle.Mage:
                    tempVal = System.Enum.Parse(typeof(TinyLightEnum.MageSkillStone), skillStone.ToString());
                    if (tempVal is TinyLightEnum.MageSkillStone)
                    {
                        switch ((TinyLightEnum.MageSkillStone)tempVal)
                        {
                            case TinyLightEnum.MageSkillStone.MagicOrb:
                                skillStoneList.Add(Mage_MagicOrb.GetObject()); break;
                            case TinyLightEnum.MageSkillStone.MarkActivation:
                                skillStoneList.Add(Mage_MarkActivation.GetObject()); break;
                            case TinyLightEnum.MageSkillStone.FullMoon:
                                skillStoneList.Add(Mage_FullMoon.GetObject()); break;
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Raises a stone's charge by chargeValue and, unless isFreeCharge is set, spends one
    /// GetCurrLVConsume of light value whatever chargeValue is.
    /// </summary>
    public void ChargeSkillStone(int listIndex, float chargeValue, bool isFreeCharge){
        SkillStone tempSkillStone = skillStoneList[listIndex];
        // A stone already at its maximum level takes no charge and, because this returns early,
        // costs no light.
        if (tempSkillStone.CurrChargeLevel == tempSkillStone.MaxChargeLevel)
        {
            chargeValueSubject.NotifyAllObservers(listIndex); //충전 가능한 량이 없을 경우 이벤트 + 로그 기입 출력
            BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Charge_Max), tempSkillStone.GetName()));
            return;
        }
        float neededChargeAmount = tempSkillStone.ChargeReqList[tempSkillStone.CurrChargeLevel];
        // Only one level can be gained per call, with the excess carried over: value 3 plus charge
        // 4 against a need of 5 gives one level and value 2, and 0 plus 12 gives one level and
        // value 7 even though 7 exceeds the next need of 6.
        if (tempSkillStone.CurrChargeValue + chargeValue >= neededChargeAmount) //충전레벨 상승의 경우
        {
            tempSkillStone.CurrChargeLevel += 1;
            // The level observers are told before the charge value is reduced by the requirement.
            chargeLevelSubject.NotifyAllObservers(listIndex);
            tempSkillStone.CurrChargeValue = tempSkillStone.CurrChargeValue + chargeValue - neededChargeAmount;

            chargeValueSubject.NotifyAllObservers(listIndex);
            BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Charge_Up), tempSkillStone.GetName()));
        }
        else // 충전레벨 유지의 경우
        {
            tempSkillStone.CurrChargeValue += chargeValue;
            chargeValueSubject.NotifyAllObservers(listIndex);
        }
        if (!isFreeCharge)
            PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue - PlayerInfoHolder.gamingPlayer.GetCurrLVConsume());
    }
    public void InitSkillStoneCD()
    {
        // Puts every stone on its full default cooldown, for example at the start of a battle.
        foreach (var skillStone in skillStoneList)
        {
            skillStone.CurrCoolDown = skillStone.DefCoolDown;
            skillCDSubject.NotifyAllObservers(skillStoneList.IndexOf(skillStone));
        }
    }
    public void RefreshSkillStoneCD()
    {
        // Counts each cooldown down by one and never below zero; observers are notified for every
        // stone, even unchanged ones.
        foreach (var skillStone in skillStoneList)
        {
            if (skillStone.CurrCoolDown != 0)
                skillStone.CurrCoolDown -= 1;
            skillCDSubject.NotifyAllObservers(skillStoneList.IndexOf(skillStone));
        }
    }
    public void UseSkillStone(string str) {
        // The button's GameObject name must be the stone's index in skillStoneList.
        int listIndex = int.Parse(str);
        SkillStone tempSkillStone = skillStoneList[listIndex];
        // The stone's effect runs first and reads CurrChargeLevel, so the level is reset only
        // afterwards.
        tempSkillStone.SkillStoneFunction();
        
        //결단 이후 이용하는 빛의 칼날에 대한 예외사항
        if (tempSkillStone.EnumTag.Equals(TinyLightEnum.KnightSkillStone.DeterminedSlash) && PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Knight_LightBlade))
        {
            Knight_LightBlade tempLightBlade = (Knight_LightBlade)(GetSkillStoneByTag(TinyLightEnum.KnightSkillStone.LightBlade));
            int tempLightBladeStatusInt = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Knight_LightBlade).IntParameter;
            // While the player's light blade status parameter is above zero and a light blade
            // stone exists, using the slash stone only lowers that parameter by one and returns,
            // leaving the slash stone's cooldown, charge level and charge value untouched.
            if (tempLightBladeStatusInt > 0 && tempLightBlade != null)
            {
                PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Knight_LightBlade).SetIntParameter(tempLightBladeStatusInt - 1); // 결단 횟수를 하나 줄인다.
                return;
            }
        }

        tempSkillStone.CurrCoolDown = tempSkillStone.DefCoolDown;
        skillCDSubject.NotifyAllObservers(listIndex);
        
        // Charge levels spent by the use are not refunded; only the partial charge value below is.
        tempSkillStone.CurrChargeLevel = 0;
        chargeLevelSubject.NotifyAllObservers(listIndex);
        
        // Leftover charge is converted back at one light per GetCurrLVConsume; a leftover of 3
        // with a consume of 2 returns 1.5, logged as "1.5".
        float returnValue = tempSkillStone.CurrChargeValue / PlayerInfoHolder.gamingPlayer.GetCurrLVConsume();
        if(returnValue != 0)
        {
            PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue + returnValue);
            BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LightValue_Return), returnValue.ToString("F1")));
        }        
        tempSkillStone.CurrChargeValue = 0;
        chargeValueSubject.NotifyAllObservers(listIndex);
    }
    public void ReturnLightValue(out float returnAmount) // 플레이어가 사망할 경우 남은 빛의 파편 값들을 회수
    {
        // Gives back every stone's stored charge: its partial value plus the requirement of each
        // level already reached.
        returnAmount = 0;
        foreach (var skillStone in skillStoneList)
        {
            returnAmount += skillStone.CurrChargeValue;
            skillStone.CurrChargeValue = 0;
            chargeValueSubject.NotifyAllObservers(skillStoneList.IndexOf(skillStone));

            // With charge level 2, value 3 and requirements 5, 6, 7 this stone adds 3 + 5 + 6 =
            // 14.
            for (int i = 0; i < skillStone.CurrChargeLevel; i++)
            {
                returnAmount += skillStone.ChargeReqList[i];
            }
            skillStone.CurrChargeLevel = 0;
            chargeLevelSubject.NotifyAllObservers(skillStoneList.IndexOf(skillStone));
        }
        // The total is added to the player's light value but capped at the current maximum;
        // returnAmount still holds the uncapped sum.
        PlayerInfoHolder.gamingPlayer.SetCurrLightValue((PlayerInfoHolder.gamingPlayer.CurrLightValue + returnAmount >= PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue()) ?
            PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue() : PlayerInfoHolder.gamingPlayer.CurrLightValue + returnAmount);
    }

    // Helper Methods
    public SkillStone GetSkillStoneByTag(object obj) // tag로부터 스킬스톤 객체를 선택
    {
        // Matching uses Equals on the boxed enum, so the tag must be of the same enum type as well
        // as the same value; returns null when no stone matches.
        foreach (var skill in skillStoneList)
        {
            if (skill.EnumTag.Equals(obj))
                return skill;
        }
        return null;
    }
    public int GetSkillStoneIndexByTag(object obj) // tag로부터 스킬 인덱스를 선택
    {
        // Returns -1 when no stone matches the tag.
        foreach (var skill in skillStoneList)
        {
            if (skill.EnumTag.Equals(obj))
                return skillStoneList.IndexOf(skill);
        }
        return -1;
    }
    public static SkillStoneManager GetInstance() {
        return skillStoneManager;
    }

    // Class Attribute
    private static readonly SkillStoneManager skillStoneManager = new SkillStoneManager();
}
