/*
 * Drives one monster's turn in battle. MonsterBehaviour is the entry point, and it chooses among
 * three actions: a magic attack that may combo, a charge that puts an in-charge status on the
 * monster, and a random self-buff that fires on even rounds. The charge status gates the whole
 * turn: while it exists on the monster holder, the turn is spent printing a message.
 * AtkSkill2Limit carries the charge's cooldown between turns as a round number. Combat stats live
 * in private fields behind overridden properties, and the constructor sets only the level and
 * empty lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LostChapter : MonsterAbstract
{
    /// <summary>
    /// Apart from the level and the lists, these stat fields get values only through the overridden
    /// setters below, so they hold type defaults until something assigns them.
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
    /// <summary>
    /// Round number that the current round must exceed before the charge can be chosen again.
    /// Starting at -1 means no round is blocked at first.
    /// </summary>
    private int AtkSkill2Limit;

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

    public LostChapter()
    {
        // The level is read from the player once, at construction, so it reflects the player's
        // in-game level when this monster is built.
        this.monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;
        this.atkWillList = new List<float>();
        this.shadowLevelReqList = new List<float>();
        this.atkIncreaseList = new List<float>();
        this.defIncreaseList = new List<float>();
        this.AtkSkill2Limit = -1;
    }

    public override void MonsterBehaviour()
    {
        // While the charge status from AtkSkill2 is on the monster, the turn ends here, before
        // both the even-round buff and the attack roll.
        if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.LostChapter_InCharge))
        {
            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(
                TinyLightEnum.CombatLocalKey.LC_InCharge));
            return;
        }

        // Every even round buffs the monster first, whether or not it attacks afterwards in the
        // same turn.
        if (BattleRoomFunction.roundCounter.GetRoundNum() % 2 == 0)
        {
            this.FuncSkill1();
        }
        if (BattleRoomFunction.monsterHolder.WillAttack())
        {
            // The charge needs both a 70% roll and an expired cooldown, and failing either falls
            // back to the plain attack. Example: charging in round 3 sets the limit to 7, so round
            // 8 is the first round it can charge again.
            if (Random.Range(0f, 1f) <= 0.7f && BattleRoomFunction.roundCounter.GetRoundNum() > AtkSkill2Limit)
            {
                this.AtkSkill2Limit = BattleRoomFunction.roundCounter.GetRoundNum() + 4;
                this.AtkSkill2();
            }
            else
            {
                this.AtkSkill1();
            }

        }
    }

    private void AtkSkill1()
    {
        string tellText = string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Use),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Atk1Name));
        // The base hit is magic damage of 0.8 × final attack × damage-up rate. Example: final
        // attack 100 at rate 1.0 gives 80.
        Damage damage = new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag, false,
            0.8f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        // A 30% combo adds another 0.65×, for 1.45× in total (145 in the example above). The combo
        // text is appended so the single console line names both hits.
        if (Random.Range(0f, 1f) <= 0.3f)
        {
            tellText += PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Combo);
            damage.DmgValue += 0.65f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate();
        }
        BattleRoomFunction.console.Write(tellText);
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(damage);
    }

    private void AtkSkill2()
    {
        // This only places the status. The effect shown here is the turn skip checked at the top
        // of MonsterBehaviour.
        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.LostChapter_InCharge, 1));
    }

    private void FuncSkill1()
    {
        // Integer Random.Range excludes the upper bound, so 0, 1 and 2 are equally likely and
        // every case below is reachable.
        int chanceChoice = Random.Range(0, 3);
        switch(chanceChoice)
        {
            case 0:
                // Every case tags its buffs LostChapter_Read with 99 as the third argument. No
                // check for existing buffs is made, so each even round calls AddBuff again
                // whatever is already present.
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(
                    TinyLightEnum.NewBuffType.PDef, 0.125f, 99, TinyLightEnum.BuffDebuffTag.LostChapter_Read);
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(
                    TinyLightEnum.NewBuffType.MDef, 0.125f, 99, TinyLightEnum.BuffDebuffTag.LostChapter_Read);
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Fun1Tell0));
                break;
            case 1:
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(
                    TinyLightEnum.NewBuffType.Atk, 0.05f, 99, TinyLightEnum.BuffDebuffTag.LostChapter_Read);
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(
                    TinyLightEnum.NewBuffType.TakeDmgDown, 0.05f, 99, TinyLightEnum.BuffDebuffTag.LostChapter_Read);
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Fun1Tell1));
                break;
            case 2:
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(
                    TinyLightEnum.NewBuffType.Dmg, 0.05f, 99, TinyLightEnum.BuffDebuffTag.LostChapter_Read);
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Fun1Tell2));
                break;
        }
    }

    public override string GetMonsterSkillDetail()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        // Headers use rich-text size and bold tags. Each description ends with a newline except
        // the last.
        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Atk1Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Atk1Des) + "\n");

        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Atk2Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Atk2Des) + "\n");

        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Fun1Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Fun1Des));
        return stringBuilder.ToString();
    }

    public override string GetMonsterName() => PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_Name);
}
