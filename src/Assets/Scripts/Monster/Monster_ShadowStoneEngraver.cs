/*
 * Defines a monster that spends its current shadow value on attacks and heals, and banks each
 * amount spent as charge on a skill-stone status. MonsterBehaviour first releases half of the
 * value stored on an active engraver status as charge. It then either attacks, with odds that
 * depend on a debuff on the player, or uses a utility skill. Most skills drain a fraction of
 * CurrShadowValue and pass that amount to ChargeSkillstone. When the total charge reaches 1000,
 * ChargeSkillstone immediately fires one of three enhanced skills and resets the charge. The
 * enhanced skills never charge the stone, so firing one cannot trigger another. All state lives on
 * the shared battle holders.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using System.Text;
using UnityEngine.UI;
using System;

/// <summary>
/// The stat and list properties only store values; MonsterLevel is read-only and is set once in the
/// constructor.
/// </summary>
public class ShadowStoneEngraver : MonsterAbstract
{
    private int monsterLevel;
    public override int MonsterLevel
    {
        get { return monsterLevel; }
    }

    private float maxShadowValue;
    public override float MaxShadowValue
    {
        get { return maxShadowValue; }
        set { maxShadowValue = value; }
    }

    private float shadowValueRestore;
    public override float ShadowValueRestore
    {
        get { return shadowValueRestore; }
        set { shadowValueRestore = value; }
    }

    private float initShadowValue;
    public override float InitShadowValue
    {
        get { return initShadowValue; }
        set { initShadowValue = value; }
    }
    private int atk;
    public override int Atk
    {
        get { return atk; }
        set { atk = value; }
    }

    private int hp;
    public override int Hp
    {
        get { return hp; }
        set { hp = value; }
    }

    private int phyDef;
    public override int PhyDef
    {
        get { return phyDef; }
        set { phyDef = value; }
    }

    private int magDef;
    public override int MagDef
    {
        get { return magDef; }
        set { magDef = value; }
    }

    private List<float> atkWillList;
    public override List<float> AtkWillList
    {
        get { return atkWillList; }
        set { atkWillList = value; }
    }

    // 挣扎概率
    private float scareProb;
    public override float ScareProb
    {
        get { return scareProb; }
        set { scareProb = value; }
    }

    // 攻击意志增加值
    private float atkWillPlus;
    public override float AtkWillPlus
    {
        get { return atkWillPlus; }
        set { atkWillPlus = value; }
    }

    // 用于湮灭进度管理
    private List<float> shadowLevelReqList;
    public override List<float> ShadowLevelReqList
    {
        get { return shadowLevelReqList; }
        set { shadowLevelReqList = value; }
    }

    // 仇恨值-攻击增幅管理
    private List<float> atkIncreaseList;
    public override List<float> AtkIncreaseList
    {
        get { return atkIncreaseList; }
        set { atkIncreaseList = value; }
    }

    // 仇恨值-防御增幅管理
    private List<float> defIncreaseList;
    public override List<float> DefIncreaseList
    {
        get { return defIncreaseList; }
        set { defIncreaseList = value; }
    }



    /// <summary>
    /// The level is taken from the player's in-game level when the monster is built, and the four
    /// lists start empty rather than null.
    /// </summary>
    public ShadowStoneEngraver()
    {
        monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;

        atkWillList = new List<float>();
        shadowLevelReqList = new List<float>();
        atkIncreaseList = new List<float>();
        defIncreaseList = new List<float>();
    }

    public override void MonsterBehaviour()
    {
        // While engraver is active, half of the amount stored by FuncSkill2 is charged on each
        // call, without lowering the stored value. Example: a stored 300 charges 150 per call.
        // This charge can fire an enhanced skill before the regular action below.
        if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.SE_Engraver))
        {
            float engraved = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SE_Engraver).FloatParameter;
            float use = 0.5f * engraved;
            ChargeSkillstone(use);
            BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Charge), use.ToString("F1")));
        }

        if (BattleRoomFunction.monsterHolder.WillAttack())
        {
            // If the player has no restore-down debuff, attack 1 has a 35% chance; once the debuff
            // from attack 2 is present, that rises to 70%. Attack 2 therefore becomes less likely
            // (65% down to 30%) while its debuff is already applied.
            int lrdCount = PlayerInfoHolder.gamingPlayer.BuffMng.GetAllDebuffByTag(TinyLightEnum.BuffDebuffTag.SE_LVRestoreDown).Count;
            float prob = lrdCount == 0 ? 0.35f : 0.7f;
            if (UnityEngine.Random.Range(0f, 1f) <= prob)
            {
                AtkSkill1();
                return;
            }
            else
            {
                AtkSkill2();
                return;
            }
        }
        else
        {
            // Without engraver, there is an 80% chance of FuncSkill2 and a 20% chance of
            // FuncSkill1. While engraver is active, FuncSkill1 is always chosen.
            if (!BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.SE_Engraver))
            {
                if (UnityEngine.Random.Range(0f, 1f) <= 0.8f)
                {
                    FuncSkill2();
                }
                else
                {
                    FuncSkill1();
                }
            }
            else
            {
                FuncSkill1();
            }
        }
    }

    /// <summary>
    /// This attack takes 30% of the current shadow value and deals (0.5 x final attack + 0.5 x
    /// absorbed) x damage-up rate as magic damage. Example: shadow 400, attack 100 and rate 1
    /// absorb 120, leave 280 shadow, and deal 110.
    /// </summary>
    private void AtkSkill1()
    {
        float shadowAbsorb = BattleRoomFunction.monsterHolder.CurrShadowValue * 0.3f;
        BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue - shadowAbsorb);

        Damage playerExpectedDmg =
            new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag,
            false, (0.5f *
            BattleRoomFunction.monsterHolder.GetFinalAtk() + 0.5f * shadowAbsorb) *
            BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Use),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk1Name), shadowAbsorb.ToString("F1")));

        PlayerInfoHolder.gamingPlayer.ReceiveDamage(playerExpectedDmg);

        // Charging comes after the damage, so an enhanced skill fired by this charge lands after
        // the normal hit.
        ChargeSkillstone(shadowAbsorb);
    }


    /// <summary>
    /// This is reachable only from ChargeSkillstone. Damage is 20% of the player's max HP and
    /// ignores the monster's attack and damage-up rate. Example: max HP 500 gives 100.
    /// </summary>
    private void AtkSkill1Plus()
    {
        Damage playerExpectedDmg =
            new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag,
            false, 0.2f * PlayerInfoHolder.gamingPlayer.GetMaxHp());
        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_EnUse),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk1Name)));

        PlayerInfoHolder.gamingPlayer.ReceiveDamage(playerExpectedDmg);
    }

    /// <summary>
    /// This attack takes 20% of the shadow value, using the same damage formula as attack 1.
    /// Example: shadow 400 and attack 100 absorb 80 and deal (50 + 40) x rate = 90 at rate 1.
    /// </summary>
    private void AtkSkill2()
    {
        float shadowAbsorb = BattleRoomFunction.monsterHolder.CurrShadowValue * 0.2f;
        BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue - shadowAbsorb);

        Damage playerExpectedDmg =
            new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag,
            false, (0.5f *
            BattleRoomFunction.monsterHolder.GetFinalAtk() + 0.5f * shadowAbsorb) *
            BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Use),
            GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk2Name), shadowAbsorb.ToString("F1")));

        PlayerInfoHolder.gamingPlayer.ReceiveDamage(playerExpectedDmg);


        // The restore-down debuff (0.3, argument 2) is added only when none with this tag exists.
        // Otherwise every existing copy has its duration refreshed, so it never stacks.
        var debuffs = PlayerInfoHolder.gamingPlayer.BuffMng.GetAllDebuffByTag(TinyLightEnum.BuffDebuffTag.SE_LVRestoreDown);
        if (debuffs.Count == 0)
        {
            PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.LightValueRestore, 0.3f,
                2, TinyLightEnum.BuffDebuffTag.SE_LVRestoreDown);
        }
        else
        {
            foreach (var debuff in debuffs)
            {
                debuff.RefreshDuration();
            }
        }
        ChargeSkillstone(shadowAbsorb);
    }


    /// <summary>
    /// This is reachable only from ChargeSkillstone. It deals 1.5x final attack times the rate and
    /// uses no shadow.
    /// </summary>
    private void AtkSkill2Plus()
    {
        Damage playerExpectedDmg =
            new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag,
            false, 1.5f *
            BattleRoomFunction.monsterHolder.GetFinalAtk() *
            BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_EnUse),
            GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk2Name)));

        PlayerInfoHolder.gamingPlayer.ReceiveDamage(playerExpectedDmg);


        // The shadow-cut debuff (0.5, argument 3) uses its own tag and the same add-or-refresh
        // rule, so repeated triggers extend it instead of stacking it.
        var debuffs = PlayerInfoHolder.gamingPlayer.BuffMng.GetAllDebuffByTag(TinyLightEnum.BuffDebuffTag.SE_ShadowCutDown_Plus);
        if (debuffs.Count == 0)
        {
            PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.ShadowCut, 0.5f,
                3, TinyLightEnum.BuffDebuffTag.SE_ShadowCutDown_Plus);
        }
        else
        {
            foreach (var debuff in debuffs)
            {
                debuff.RefreshDuration();
            }
        }
    }

    /// <summary>
    /// This skill takes 25% of the shadow value as healing. Any part that would pass final max HP
    /// becomes a shield instead, and the rest fills HP to max. Example: HP 900, max 1000 and 150
    /// absorbed give a shield of 50 and a heal of 100.
    /// </summary>
    private void FuncSkill1()
    {
        float shadowAbsorb = BattleRoomFunction.monsterHolder.CurrShadowValue * 0.25f;
        BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue - shadowAbsorb);

        if (BattleRoomFunction.monsterHolder.CurrHp + shadowAbsorb > BattleRoomFunction.monsterHolder.GetFinalMaxHp())
        {
            // The shield is computed from CurrHp before Heal runs. This step must stay ahead of
            // the heal, or the overflow would be measured against an already full bar.
            BattleRoomFunction.monsterHolder.ShieldMng.AddShield(
                BattleRoomFunction.monsterHolder.CurrHp + shadowAbsorb - BattleRoomFunction.monsterHolder.GetFinalMaxHp(), 99);
            BattleRoomFunction.monsterHolder.Heal(BattleRoomFunction.monsterHolder.GetFinalMaxHp() - BattleRoomFunction.monsterHolder.CurrHp);
        }
        else
        {
            // Healing rounds up, so an absorbed 12.3 heals 13.
            BattleRoomFunction.monsterHolder.Heal(Mathf.CeilToInt(shadowAbsorb));
        }

        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Use),
            GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Fun1Name), shadowAbsorb.ToString("F1")));

        ChargeSkillstone(shadowAbsorb);
    }

    /// <summary>
    /// This is reachable only from ChargeSkillstone. It heals half the shadow value rounded up but
    /// does not remove any shadow. It uses the same overflow-to-shield rule as FuncSkill1.
    /// </summary>
    private void FuncSkill1Plus()
    {
        int heal = Mathf.CeilToInt(BattleRoomFunction.monsterHolder.CurrShadowValue * 0.5f);

        if (BattleRoomFunction.monsterHolder.CurrHp + heal > BattleRoomFunction.monsterHolder.GetFinalMaxHp())
        {
            BattleRoomFunction.monsterHolder.ShieldMng.AddShield(
                BattleRoomFunction.monsterHolder.CurrHp + heal - BattleRoomFunction.monsterHolder.GetFinalMaxHp(), 99);
            BattleRoomFunction.monsterHolder.Heal(BattleRoomFunction.monsterHolder.GetFinalMaxHp() - BattleRoomFunction.monsterHolder.CurrHp);
        }
        else
        {
            BattleRoomFunction.monsterHolder.Heal(heal);
        }

        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_EnUse),
            GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Fun1Name)));

        // The damage-taken-down buff (0.3, argument 3) follows the add-or-refresh rule by tag, so
        // it lasts longer instead of stacking.
        var buffs = BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(TinyLightEnum.BuffDebuffTag.SE_TakeDMGDown_Plus);
        if (buffs.Count == 0)
        {
            BattleRoomFunction.monsterHolder.BuffMng.AddBuff(
                TinyLightEnum.NewBuffType.TakeDmgDown, 0.3f, 3, TinyLightEnum.BuffDebuffTag.SE_TakeDMGDown_Plus);
        }
        else
        {
            foreach (var buff in buffs)
            {
                buff.RefreshDuration();
            }
        }
    }

    /// <summary>
    /// This skill takes 75% of the shadow value and pays 10% of current HP, rounded up. It then
    /// starts engraver with 2 as its argument and stores the absorbed amount in it. Example: shadow
    /// 400 and HP 555 absorb 300 and cost 56.
    /// </summary>
    private void FuncSkill2()
    {
        float shadowAbsorb = BattleRoomFunction.monsterHolder.CurrShadowValue * 0.75f;
        BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue - shadowAbsorb);
        int hpCost = Mathf.CeilToInt(BattleRoomFunction.monsterHolder.CurrHp * 0.1f);
        BattleRoomFunction.monsterHolder.SetCurrHp(BattleRoomFunction.monsterHolder.CurrHp - hpCost);
        // The status has to be added before GetStatus is called, because the next line writes the
        // stored amount into the status instance just created.
        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.SE_Engraver, 2));
        BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SE_Engraver).SetFloatParameter(shadowAbsorb);

        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Use1),
            GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Fun2Name), shadowAbsorb.ToString("F1"), hpCost));

        ChargeSkillstone(shadowAbsorb);
    }

    /// <summary>
    /// Charge adds up in the skill-stone status parameter. At 1000 or more, one roll picks
    /// AtkSkill1Plus (35%), AtkSkill2Plus (32.5%) or FuncSkill1Plus (32.5%), and the charge resets
    /// to 0. Any excess is dropped. Example: a stored 950 plus 120 reaches 1070, which fires a
    /// skill and leaves 0, so the extra 70 is not kept.
    /// </summary>
    private void ChargeSkillstone(float chargeValue)
    {
        float totalCharge = chargeValue +
            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SE_Skillstone).FloatParameter;


        // The threshold is checked after the new charge is added, so a single large absorption can
        // fire the skill within the same call.
        if (totalCharge >= 1000)
        {
            float rd = UnityEngine.Random.Range(0f, 1f);
            if (rd <= 0.35f)
            {
                AtkSkill1Plus();
            }
            else if (rd <= 0.675f)
            {
                AtkSkill2Plus();
            }
            else
            {
                FuncSkill1Plus();
            }
            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SE_Skillstone).SetFloatParameter(0);
        }
        else
        {
            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SE_Skillstone).SetFloatParameter(totalCharge);
        }
    }


    /// <summary>
    /// The text lists the two passives first and then the four skills. Each is a size-7.5 bold
    /// header followed by its localized description. Descriptions for skills receive "\n" as
    /// argument {0}, and the final entry has no trailing newline.
    /// </summary>
    public override string GetMonsterSkillDetail()
    {
        StringBuilder skillDes = new StringBuilder();
        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Pas1Name));
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Pas1Des) + "\n");
        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Pas2Name));
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Pas2Des) + "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk1Name));
        skillDes.Append(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk1Des), "\n") + "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk2Name));
        skillDes.Append(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Atk2Des), "\n") + "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Fun1Name));
        skillDes.Append(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Fun1Des), "\n") + "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Fun2Name));
        skillDes.Append(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Fun2Des), "\n"));

        return skillDes.ToString();
    }

    /// <summary>
    /// The display name is read from the localization table.
    /// </summary>
    public override string GetMonsterName()
    {
        return PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SE_Name);
    }
}
