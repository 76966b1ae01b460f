/*
 * Runs a monster that picks its action by turn type. On attack turns it uses either a plain
 * physical hit or, 40% of the time, a weaker hit that also lowers the player's attack. On other
 * turns it raises its own shadow value and damage. Both applied effects follow the same pattern:
 * look up existing effects by tag, add one only if none exist, and otherwise refresh their
 * durations, so repeated use extends an effect rather than stacking it. Stats sit in private
 * fields behind overridden properties, and the constructor sets only the level and empty lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spyer : MonsterAbstract
{
    /// <summary>
    /// Besides the level and the lists, these fields get values only through the setters below.
    /// </summary>
    private int monsterLevel;
    private float maxShadowValue;
    private float shadowValueRestore;
    private float initShadowValue;
    private int atk;
    private int hp;
    private int phyDef;
    private int magDef;

    private List<float> atkWillList;
    private float scareProb;
    private float atkWillPlus;
    private List<float> shadowLevelReqList;
    private List<float> atkIncreaseList;
    private List<float> defIncreaseList;

    public override int MonsterLevel { get => monsterLevel; }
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

    public Spyer()
    {
        this.monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;
        this.atkWillList = new List<float>();
        this.shadowLevelReqList = new List<float>();
        this.atkIncreaseList = new List<float>();
        this.defIncreaseList = new List<float>();
    }

    public override void MonsterBehaviour()
    {
        if (BattleRoomFunction.monsterHolder.WillAttack())
        {
            // About 40% of attack turns use the weaker debuffing hit, and the rest use the full
            // hit.
            if (Random.Range(0f, 1f) <= 0.4f) this.AtkSkill2();
            else this.AtkSkill1();
        }
        else
        {
            this.FuncSkill1();
        }
    }

    private void AtkSkill1()
    {
        // The full hit is physical damage of 1.0 × final attack × damage-up rate. The message is
        // written before the damage is applied.
        Damage damage = new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Phy, false, 
            1.0f * BattleRoomFunction.monsterHolder.GetFinalAtk()* BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Use),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Atk1Name)));
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(damage);
    }

    private void AtkSkill2()
    {
        // This hit is 0.8× the full hit. Example: final attack 100 at rate 1.0 gives 80 instead of
        // 100.
        Damage damage = new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Phy, false, 
            0.8f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Use),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Atk2Name)));
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(damage);
        List<Debuff> debuffList = PlayerInfoHolder.gamingPlayer.BuffMng.GetAllDebuffByTag(TinyLightEnum.BuffDebuffTag.Spyer_AtkDown);

        // A 0.2 attack debuff lasting 2 is added only when none tagged Spyer_AtkDown is on the
        // player. Otherwise the existing ones are refreshed instead of a second one being added.
        if(debuffList.Count == 0)
        {
            PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.Atk, 0.2f, 2, TinyLightEnum.BuffDebuffTag.Spyer_AtkDown);
        }
        else
        {
            foreach(Debuff d in debuffList)
            {
                d.RefreshDuration();
            }
        }
    }

    private void FuncSkill1()
    {
        // Adds 10% of the max shadow value of the holder's current monster, which is read through
        // the holder rather than from this instance. Example: a max of 200 adds 20.
        BattleRoomFunction.monsterHolder.AddShadowValue(BattleRoomFunction.monsterHolder.CurrentMonster.MaxShadowValue * 0.1f);
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Use),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Fun1Name)));
        List<Buff> buffList = BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(TinyLightEnum.BuffDebuffTag.Spyer_DmgUp);
        // The same add-or-refresh rule as the attack debuff applies here, for a 0.1 damage buff on
        // the monster lasting 2.
        if (buffList.Count == 0)
        {
            BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.Dmg, 0.1f, 2, TinyLightEnum.BuffDebuffTag.Spyer_DmgUp);
        }
        else
        {
            foreach (Buff b in buffList)
            {
                b.RefreshDuration();
            }
        }
    }

    public override string GetMonsterSkillDetail()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        // Three entries, attack skills first, each with a rich-text size and bold header and the
        // last without a trailing newline.
        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Atk1Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Atk1Des) + "\n");

        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Atk2Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Atk2Des) + "\n");

        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Fun1Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Fun1Des));

        return stringBuilder.ToString();
    }

    public override string GetMonsterName() => PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Spy_Name);
}
