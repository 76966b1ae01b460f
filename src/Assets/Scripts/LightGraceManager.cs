using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds at most one blessing per type. A repeat type is merged into the existing one.
/// </summary>
public class LightGraceManager
{
    List<LightGrace> lightGraceList;
    public LightGraceManager()
    {
        lightGraceList = new List<LightGrace>();
    }

    /// <summary>
    /// For a repeat type, the offered grace's level is added to the owned one and the offered
    /// instance is discarded.
    /// </summary>
    public void AddLightGrace(LightGrace grace)
    {
        if (IsLightGraceExist(grace.GetLightGraceType()))
        {
            GetLightGrace(grace.GetLightGraceType()).LevelUp(grace.Level);
        }
        else
        {
            lightGraceList.Add(grace);
        }
    }
    public bool IsLightGraceExist(TinyLightEnum.LightGraceType type)
    {
        foreach (var grace in lightGraceList)
        {
            if (grace.GetLightGraceType() == type)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns 0 when the type is not owned, so callers can multiply by it unconditionally.
    /// </summary>
    public float TryGetCoe1(TinyLightEnum.LightGraceType lightGraceType)
    {
        if (IsLightGraceExist(lightGraceType))
        {
            return GetLightGrace(lightGraceType).GetCoe1();
        }
        else
        {
            return 0;
        }
    }
    public float TryGetCoe2(TinyLightEnum.LightGraceType lightGraceType)
    {
        if (IsLightGraceExist(lightGraceType))
        {
            return GetLightGrace(lightGraceType).GetCoe2();
        }
        else
        {
            return 0;
        }
    }
    public LightGrace GetLightGrace(TinyLightEnum.LightGraceType type)
    {
        foreach (var grace in lightGraceList)
        {
            if (grace.GetLightGraceType() == type)
            {
                return grace;
            }
        }
        return null;
    }
    /// <summary>
    /// Applies the on-hit blessing effects scaled by the damage dealt.
    /// </summary>
    public void OnPlayerDealDMG(Damage dmg)
    {
        if (IsLightGraceExist(TinyLightEnum.LightGraceType.SkillShadowCut))
        {
            // For example, 200 damage at 0.0175 removes 3.5 shadow. The result is clamped at 0.
            float minus = dmg.DmgValue * TryGetCoe1(TinyLightEnum.LightGraceType.SkillShadowCut);
            BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue > minus ? BattleRoomFunction.monsterHolder.CurrShadowValue - minus : 0);
        }
        if (IsLightGraceExist(TinyLightEnum.LightGraceType.SkillHeal))
        {
            // Heal rounds up: 101 damage at 0.075 is 7.575, which heals 8.
            float heal = dmg.DmgValue * TryGetCoe1(TinyLightEnum.LightGraceType.SkillHeal);
            PlayerInfoHolder.gamingPlayer.Heal(Mathf.CeilToInt(heal));
        }
        if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Knight_LightBlade))
        {
            Knight_LightBlade lightBlade = (Knight_LightBlade)PlayerInfoHolder.skillStoneManager.GetSkillStoneByTag(TinyLightEnum.KnightSkillStone.LightBlade);
            if (PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Knight_LightBlade).IntParameter > 0 && lightBlade != null)
            {
                BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue > lightBlade.shadowValueCutCoe ? BattleRoomFunction.monsterHolder.CurrShadowValue - lightBlade.shadowValueCutCoe : 0);
            }
        }
    }
    /// <summary>
    /// Returns the internal list itself, so changes made by callers affect this manager.
    /// </summary>
    public List<LightGrace> GetLightGraceList()
    {
        return lightGraceList;
    }
}

/// <summary>
/// One offering screen: the options still on offer and how many picks it allows.
/// </summary>
public class LightGracePickPlan
{
    string planTitle;
    List<LightGrace> lightGraceList;
    int maxPickNum;
    int currPickNum;

    public string PlanTitle { get => planTitle; }
    public List<LightGrace> LightGraceList { get => lightGraceList; }
    public int MaxPickNum { get => maxPickNum; }
    public int CurrPickNum { get => currPickNum; set => currPickNum = value; }

    public LightGracePickPlan(string title, int pickNum)
    {
        this.planTitle = title;
        this.maxPickNum = pickNum;
        currPickNum = 0;
        lightGraceList = new List<LightGrace>();
    }
}
