/*
 * Runs a monster whose turns revolve around a stack count, kept as the integer parameter of a
 * Mushroom status on the player. FuncSkill1 adds stacks, and FuncSkill2 multiplies them while also
 * weakening the player's healing. AtkSkill1 deals a base hit plus one small hit per stack, and
 * FuncSkill3 turns every stack into monster healing and then zeroes the count. MonsterBehaviour
 * calls FuncSkill3 at most once as HP falls under 50% and once under 20%, tracked by two flags. It
 * then either attacks or builds stacks, and 10 or more stacks force an attack.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mushroom : MonsterAbstract
{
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
    /// One-shot flags for the two HP thresholds. Once set, they stay set for the life of this
    /// instance, so each threshold can drain stacks only once.
    /// </summary>
    private bool hasTriggered_50;
    private bool hasTriggered_20;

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

    public Mushroom()
    {
        this.monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;
        this.atkWillList = new List<float>();
        this.shadowLevelReqList = new List<float>();
        this.atkIncreaseList = new List<float>();
        this.defIncreaseList = new List<float>();
        this.hasTriggered_50 = this.hasTriggered_20 = false;
    }

    public override void MonsterBehaviour()
    {
        // The cast to float avoids integer division. FuncSkill3 calls GetStatus without checking
        // that the status exists, so the status test here is what guards it.
        if ((float)BattleRoomFunction.monsterHolder.CurrHp / BattleRoomFunction.monsterHolder.GetFinalMaxHp() < 0.5f 
            && PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Mushroom)
            && !this.hasTriggered_50)
        {
            this.FuncSkill3();
            this.hasTriggered_50 = true;
        }
        else if ((float)BattleRoomFunction.monsterHolder.CurrHp / BattleRoomFunction.monsterHolder.GetFinalMaxHp() < 0.2f
            && PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Mushroom)
            && !this.hasTriggered_20)
        {
            this.FuncSkill3();
            this.hasTriggered_20 = true;
        }

        // Stays 0 when the player has no Mushroom status.
        int loseTurn = 0;

        if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Mushroom))
        {
            loseTurn = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).IntParameter;
        }
        // Ten or more stacks force an attack even when WillAttack declines. Otherwise a non-attack
        // turn adds stacks 70% of the time and multiplies them 30% of the time.
        if (BattleRoomFunction.monsterHolder.WillAttack() || loseTurn >= 10)
        {
            this.AtkSkill1();
        }
        else
        {
            if (Random.Range(0f, 1f) <= 0.7f)
                this.FuncSkill1();
            else
                this.FuncSkill2();
        }
    }

    private void AtkSkill1()
    {
        // The base hit is magic damage of 1.0 × final attack × damage-up rate.
        Damage damage = new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag, false,
            1.0f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(damage);

        int loseTurn = 0;
        if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Mushroom))
        {
            loseTurn = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).IntParameter;
            // Then comes one extra magic hit of 2% of the player's max HP per stack, and the
            // stacks are read but not spent. Example: 10 stacks and max HP 500 give ten extra hits
            // of 10 each.
            for (int i = 0; i < loseTurn; ++i)
            {
                PlayerInfoHolder.gamingPlayer.ReceiveDamage(
                    new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag, false,
                    PlayerInfoHolder.gamingPlayer.GetMaxHp() * 0.02f));
            }
        }
        // The stack count is passed as a format argument, and it is 0 when the status is absent.
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Tell1),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Atk1Name), loseTurn));
    }
    
    private void FuncSkill1()
    {
        // Integer Random.Range excludes the upper bound, so each cast adds 5 to 10 stacks.
        int increaseRoundValue = Random.Range(5, 11);
        // A new status gets the roll as its count, while an existing one adds the roll to its
        // count. Example: 7 stacks and a roll of 5 give 12.
        if (!PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Mushroom))
        {
            PlayerInfoHolder.gamingPlayer.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.Mushroom));
            PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).SetIntParameter(increaseRoundValue);
        }
        else
        {
            PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).SetIntParameter(
                increaseRoundValue + PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).IntParameter);
        }
    }

    private void FuncSkill2()
    {
        // The heal debuff is added only if none with this tag exists. Otherwise each existing one
        // has its duration refreshed, so repeat casts extend the debuff rather than stack it.
        List<Debuff> debuffList = PlayerInfoHolder.gamingPlayer.BuffMng.GetAllDebuffByTag(TinyLightEnum.BuffDebuffTag.Mush_HealDown);

        if (debuffList.Count == 0)
        {
            PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.Heal, 0.3f, 2, TinyLightEnum.BuffDebuffTag.Mush_HealDown);
        }
        else
        {
            foreach (Debuff d in debuffList)
            {
                d.RefreshDuration();
            }
        }

        int oriLoseTurn = 0, currLoseTurn = 0;

        if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Mushroom))
        {
            // Stacks grow by half, rounded up, and currLoseTurn is the increase shown in the
            // message. Example: 5 stacks become ceil(7.5) = 8, reported as 3. With no status the
            // count is untouched and 0 is reported.
            oriLoseTurn = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).IntParameter;
            PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).SetIntParameter(
                Mathf.CeilToInt(oriLoseTurn * 1.5f)
                );
            currLoseTurn = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).IntParameter - oriLoseTurn;
        }

        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Tell2),
            this.GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Fun2Name), currLoseTurn));
    }

    private void FuncSkill3()
    {
        // Assumes the Mushroom status exists, and the only caller shown checks for it first.
        int loseTurn = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).IntParameter;
        for (int i = 0; i < loseTurn; ++i)
        {
            // Each stack heals ceil(2.5% of final max HP). Example: max HP 1000 and 8 stacks give
            // eight heals of 25, 200 in all.
            int healValue = Mathf.CeilToInt(BattleRoomFunction.monsterHolder.GetFinalMaxHp() * 0.025f);
            BattleRoomFunction.monsterHolder.Heal(healValue);
        }

        // Stacks are spent by setting the count to 0 rather than by removing the status.
        PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Mushroom).SetIntParameter(0);

        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Tell3),
            this.GetMonsterName(), loseTurn));
    }

    public override string GetMonsterSkillDetail()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        // Lists the attack first and then the three functional skills in order, with the last
        // entry lacking a trailing newline.
        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Atk1Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Atk1Des) + "\n");

        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Fun1Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Fun1Des) + "\n");

        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Fun2Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Fun2Des) + "\n");

        stringBuilder.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Fun3Name));
        stringBuilder.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Fun3Des));
        return stringBuilder.ToString();
    }

    public override string GetMonsterName() => PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.M_Name);
}
