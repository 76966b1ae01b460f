/*
 * Defines a monster that either deals magic damage scaled by how much of the player's light is
 * missing or, when the shared monster holder declines to attack, rolls one of three support
 * skills. The attack and the shadow-restore skill both count steps of missing light in units of
 * 0.15, but cap them at different limits. The two skills that add tagged effects look for existing
 * effects with that tag and refresh them instead of adding new ones. No turn state is kept; each
 * choice is made fresh from the player and holder on every call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static TinyLightEnum;
using UnityEngine;
public class WhisperFog: MonsterAbstract
{
    #region 字段
    private int monsterLevel;//怪物等级
    private float maxShadowValue;//阴影值
    private float shadowValueRestore;//阴影值潜水恢复量：每一轮潜水时阴影值恢复的数值
    private float initShadowValue;//战斗开始时的阴影值
    private int atk;//攻击力
    private int hp;//生命值
    private int phyDef;//物理防御
    private int magDef;//法术防御
    private List<float> atkWillList;//在阴影值达到1、2、3级时的攻击意愿
    private float scareProb;//恐吓几率
    private float atkWillPlus;//攻击意愿额外增幅
    private List<float> shadowLevelReqList;//达到阴影等级的阴影数值要求；1级不用初始化
    private List<float> atkIncreaseList;//攻击力提高：以1级时的攻击力为100%，提高到2、3级需要增加的倍率
    private List<float> defIncreaseList;//物防和法防提高：以1级时的物/法防为100%，提高到2、3级需要增加的倍率
    #endregion
    #region 属性
    /// <summary>
    /// 根据实际进度确定等级
    /// </summary>
    public override int MonsterLevel => monsterLevel;
    public override float MaxShadowValue { get => maxShadowValue; set => maxShadowValue = value; }
    public override float ShadowValueRestore { get => shadowValueRestore; set => shadowValueRestore = value; }
    public override float InitShadowValue { get => initShadowValue; set => initShadowValue = value; }
    public override int Atk { get => atk; set => atk = value; }
    public override int Hp { get => hp; set => hp = value; }
    public override int PhyDef { get => phyDef; set => phyDef = value; }
    public override int MagDef { get => magDef; set => magDef = value; }
    public override List<float> AtkWillList { get => atkWillList; set => atkWillList = value; }
    public override float ScareProb { get => scareProb; set => scareProb = value; }
    public override float AtkWillPlus { get => atkWillPlus; set => atkWillPlus = value; }
    public override List<float> ShadowLevelReqList { get => shadowLevelReqList; set => shadowLevelReqList = value; }
    public override List<float> AtkIncreaseList { get => atkIncreaseList; set => atkIncreaseList = value; }
    public override List<float> DefIncreaseList { get => defIncreaseList; set => defIncreaseList = value; }

    #endregion
    #region 构造函数
    public WhisperFog() : base()
    {
        // Copies the player's in-game level, so PlayerInfoHolder.gamingPlayer must exist first;
        // the stat lists start empty.
        this.monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;
        this.atkWillList = new List<float>();
        this.shadowLevelReqList = new List<float>();
        this.atkIncreaseList = new List<float>();
        this.defIncreaseList = new List<float>();
    }
    #endregion
    #region 方法
    public override void MonsterBehaviour()
    {
        //判断是否攻击
        if (BattleRoomFunction.monsterHolder.WillAttack()) AtkSkill1();
        else
        {

            // One uniform roll splits the non-attack turns: up to 0.3 gives FuncSkill1, above 0.3
            // up to 0.7 gives FuncSkill2, and the top 0.3 of the range gives FuncSkill3.
            float p = UnityEngine.Random.Range(0f, 1f);
            if (p <= 0.3f) FuncSkill1();
            else if (p <= 0.7f) FuncSkill2();
            else FuncSkill3();

        }
    }
    private void AtkSkill1()
    {
        //计算伤害
        int dmgBonusPer = Mathf.RoundToInt((1 - PlayerInfoHolder.gamingPlayer.CurrLightValue / PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue()) / 0.15f);
        int maxBonus = 5;
        Damage damage = new Damage(DamageSource.Monster, DamageType.Mag, false,
            1f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate()
            * (1 + 0.1f * (dmgBonusPer > maxBonus ? maxBonus : dmgBonusPer)));
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Atk1Name)));
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(damage);
    }
    /// <summary>
    /// Applies a 0.5 LightValueRestore debuff to the player for 2 rounds. The tag makes repeat uses
    /// refresh the existing debuff instead of stacking a second one.
    /// </summary>
    private void FuncSkill1()
    {
        var debuffs = PlayerInfoHolder.gamingPlayer.BuffMng.GetAllDebuffByTag(BuffDebuffTag.WhisFog_LVRestoreDown);
        if (debuffs.Count == 0)
        {
            PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(NewDebuffType.LightValueRestore, 0.5f, 2, BuffDebuffTag.WhisFog_LVRestoreDown);
        }
        else
        {
            foreach (Debuff debuff in debuffs)
            {
                debuff.RefreshDuration();
            }
        }
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun1Name)));
    }

    /// <summary>
    /// Buffs the monster's shadow-value restore by 5% plus 1% per missing-light step for 2 rounds,
    /// with steps capped at 3.
    /// </summary>
    private void FuncSkill2()
    {
        // Same step count as AtkSkill1. A light ratio of 0.4 gives 4 steps, capped to 3, so the
        // buff is 0.05 + 0.03 = 0.08.
        int dmgBonusPer = Mathf.RoundToInt((1 - PlayerInfoHolder.gamingPlayer.CurrLightValue / PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue()) / 0.15f);
        int maxBonus = 3;

        //回复5%+1%*n潜水阴影值，n最大为3，持续2轮
        BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.ShadowValueRestore, 
            0.05f + (dmgBonusPer > maxBonus ? maxBonus : dmgBonusPer) * 0.01f, 2);
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun2Name)));
    }

    /// <summary>
    /// Gives the monster two effects together, both for 2 rounds: a 0.2 TakeDmgDown buff and a 0.2
    /// ShadowCutResist debuff.
    /// </summary>
    private void FuncSkill3()
    {
        List<Buff> takeDmgDownBuffs = BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(BuffDebuffTag.WhisFog_TakeDMGDown);
        List<Debuff> shadowCutResistDebuffs = BattleRoomFunction.monsterHolder.BuffMng.GetAllDebuffByTag(BuffDebuffTag.WhisFog_ShaCutResistDown);
        // Only the damage-down buff list decides between adding and refreshing. When that list is
        // non-empty, both lists are refreshed, and an empty debuff list simply refreshes nothing.
        if (takeDmgDownBuffs.Count == 0)
        {
            BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.TakeDmgDown, 0.2f, 2, BuffDebuffTag.WhisFog_TakeDMGDown);
            BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(NewDebuffType.ShadowCutResist, 0.2f, 2, BuffDebuffTag.WhisFog_ShaCutResistDown);
        }
        else
        {
            foreach (Buff buff in takeDmgDownBuffs)
            {
                buff.RefreshDuration();
            }
            foreach (Debuff debuff in shadowCutResistDebuffs)
            {
                debuff.RefreshDuration();
            }
        }
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun3Name)));
    }

    /// <summary>
    /// Same rich-text layout as StrangeBird's sheet, covering the attack and all three support
    /// skills.
    /// </summary>
    public override string GetMonsterSkillDetail()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Atk1Name));
        sb.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Atk1Des) + "\n");
        sb.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun1Name));
        sb.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun1Des) + "\n");
        sb.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun2Name));
        sb.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun2Des) + "\n");
        sb.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun3Name));
        sb.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Fun3Des));
        return sb.ToString();
    }
    public override string GetMonsterName()
    {
        return PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.WF_Name);
    }
    #endregion
}
