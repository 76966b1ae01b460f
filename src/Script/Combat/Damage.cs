/*
 * Builds one hit's damage: source, type and value, with an optional critical roll against the
 * playing character's stats. A crit multiplies the value by the final crit damage and updates
 * Knight statuses, so constructing a Damage can change game state.
 */
using System;
using static TinyLightEnum;
using UnityEngine;

public class Damage
{

    private DamageSource dmgSource;
    private DamageType dmgType;
    private float dmgValue;
    private bool isCritDmg;
    public DamageSource DmgSource => dmgSource;
    public DamageType DmgType => dmgType;
    public float DmgValue { get => dmgValue; set => dmgValue = value; }
    public bool IsCritDmg => isCritDmg;

    public Damage(DamageSource source, DamageType type, bool doCritJudge, float value)
    {
        dmgSource = source;
        dmgType = type;
        dmgValue = value;

        // With doCritJudge false, isCritDmg stays false, so the value is kept as given and the
        // light blade step below is skipped.
        if (doCritJudge) // 有时候是计算好的技能伤害加成后再进行暴击判定，避免重复判定
        {
            // 加上暴击的判定
            if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(StatusType.Knight_MustCrit))
            {// 夜光之触，将对手光影推至满的伤害必定暴击
                isCritDmg = true;
                // E.g. a value of 100 with a final crit damage of 1.5 becomes 150.
                dmgValue *= PlayerInfoHolder.gamingPlayer.GetFinalCriDmg();
                Status knight_criticalStatus = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(StatusType.Knight_MustCrit);
                // Each forced crit spends one point of this status.
                knight_criticalStatus.SetIntParameter(knight_criticalStatus.IntParameter - 1);
            }
            else if (UnityEngine.Random.Range(0f, 1f) <= PlayerInfoHolder.gamingPlayer.GetFinalCriRate())
            {
                // Range with floats can return 1 and the test uses <=, so a rate of 1 or more
                // always crits.
                isCritDmg = true;
                dmgValue *= PlayerInfoHolder.gamingPlayer.GetFinalCriDmg();
            }
        }

        if (isCritDmg == true)
        {
            // 暴击时伤害判定
            if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(StatusType.Knight_LightBlade))
            {// 骑士技能系统光刃，暴击时伤害增加
                Knight_LightBlade lightBlade = (Knight_LightBlade)(PlayerInfoHolder.skillStoneManager.GetSkillStoneByTag(KnightSkillStone.LightBlade));
                // Each crit spends one stone charge to add a point to the status; with no charges
                // left nothing changes.
                if (lightBlade != null && lightBlade.availableTriggerNum != 0)
                {
                    lightBlade.availableTriggerNum--;
                    Status lightBladeST = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(StatusType.Knight_LightBlade);
                    lightBladeST.SetIntParameter(PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(StatusType.Knight_LightBlade).IntParameter + 1);
                }
            }
        }
    }
}
