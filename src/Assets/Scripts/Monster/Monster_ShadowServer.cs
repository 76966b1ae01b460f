/*
 * Defines a monster whose actions revolve around a caged-light value, kept as the float parameter
 * of a status on the monster holder. MonsterBehaviour first turns 30% of that value into attack
 * and defence buffs while the dirty-rise status lasts. It then spends the call on starting
 * dirty-rise once caged light reaches 15, or otherwise rolls between two magic attacks and putting
 * a light-cage status on the player. Both attacks grow with caged light: one adds damage and the
 * other adds a shield. Battle state is read and written through BattleRoomFunction.monsterHolder
 * and PlayerInfoHolder.gamingPlayer. The class's own fields only hold stats and lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using System.Text;
using UnityEngine.UI;
using System;

/// <summary>
/// Every stat and list property here is a plain field-backed accessor; only MonsterLevel has no
/// setter and is fixed by the constructor.
/// </summary>
public class ShadowServer : MonsterAbstract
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
    /// The level is copied from the player's in-game level at construction, so a monster built
    /// before a level change keeps the old value. The four lists start empty rather than null.
    /// </summary>
    public ShadowServer()
    {
        monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;

        atkWillList = new List<float>();
        shadowLevelReqList = new List<float>();
        atkIncreaseList = new List<float>();
        defIncreaseList = new List<float>();
    }

    /// <summary>
    /// The steps run in a fixed order: the dirty-rise conversion happens first, then the dirty-rise
    /// trigger check, then the attack or utility roll. Each later branch returns, so at most one
    /// skill is used per call, on top of the conversion.
    /// </summary>
    public override void MonsterBehaviour()
    {
        // 如果正在“脏污侵蚀”
        if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.SS_DirtyRise))
        {
            float cagedLight = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SS_CagedLight).FloatParameter;
            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SS_CagedLight).SetFloatParameter(0.7f * cagedLight);
            BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.Atk, cagedLight * 0.3f * 0.01f, 99);
            BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.PDef, cagedLight * 0.3f * 0.025f, 99);
            BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.MDef, cagedLight * 0.3f * 0.025f, 99);
            BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Assi), (cagedLight * 0.3f).ToString("F1")));
        }


        // 如果目前有“囚光”，就发动“脏污侵蚀”
        if (!BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.SS_DirtyRise) &&
            BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.SS_CagedLight) &&
            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SS_CagedLight).FloatParameter >= 15)
        {
            FuncSkill2();
            return;
        }

        // An attack is forced either when the holder says it will attack or while the player
        // carries light-cage. This means the cage placed by FuncSkill1 pushes the following calls
        // into this branch. The two attacks are equally likely.
        if (BattleRoomFunction.monsterHolder.WillAttack() || PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.SS_LightCage))
        {
            float rd = UnityEngine.Random.Range(0f, 1f);
            if (rd <= 0.5f)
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
            // Without a forced attack, there is an 80% chance of caging the player and a 20%
            // chance of attacking. The attack share is split evenly, so each attack has a 10%
            // chance overall.
            float rd = UnityEngine.Random.Range(0f, 1f);
            if (rd <= 0.8f)
            {
                FuncSkill1();
                return;
            }
            else
            {
                float rd2 = UnityEngine.Random.Range(0f, 1f);
                if (rd2 <= 0.5f)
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
        }
    }

    /// <summary>
    /// Magic damage starts at 1x final attack times the damage-up rate. Each point of caged light
    /// then adds 5, and this bonus is not scaled by the rate. Example: attack 100, rate 1.2 and
    /// caged light 4 give 120 + 20 = 140.
    /// </summary>
    private void AtkSkill1()
    {
        Damage playerExpectedDmg =
            new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag,
            false, 1f *
            BattleRoomFunction.monsterHolder.GetFinalAtk() *
            BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());


        // The light-cage status is read without checking that it exists, unlike in
        // MonsterBehaviour.
        float cagedLight = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SS_CagedLight).FloatParameter;
        if (cagedLight != 0f)
        {
            playerExpectedDmg.DmgValue += 5f * cagedLight;
        }
        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Use), this.GetMonsterName(),
            PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Atk1Name)));

        PlayerInfoHolder.gamingPlayer.ReceiveDamage(playerExpectedDmg);
    }

    /// <summary>
    /// This attack deals 0.75x final attack times the rate. Instead of extra damage, it gives the
    /// monster a shield of 10 per point of caged light, with 99 as the shield's second argument.
    /// Example: caged light 4 gives a shield of 40.
    /// </summary>
    private void AtkSkill2()
    {
        Damage playerExpectedDmg =
            new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag,
            false, 0.75f *
            BattleRoomFunction.monsterHolder.GetFinalAtk() *
            BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());

        float cagedLight = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SS_CagedLight).FloatParameter;
        if (cagedLight != 0f)
        {
            // The shield is added before the damage is dealt, so it is in place when the player
            // receives the hit.
            BattleRoomFunction.monsterHolder.ShieldMng.AddShield(10f * cagedLight, 99);
        }
        BattleRoomFunction.console.Write(String.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Use), this.GetMonsterName(),
            PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Atk2Name)));

        PlayerInfoHolder.gamingPlayer.ReceiveDamage(playerExpectedDmg);
    }

    /// <summary>
    /// This puts light-cage on the player with 4 as the status argument. MonsterBehaviour treats
    /// that status as a reason to attack.
    /// </summary>
    private void FuncSkill1()
    {
        PlayerInfoHolder.gamingPlayer.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.SS_LightCage, 4));
    }

    /// <summary>
    /// This starts dirty-rise on the monster with 2 as the status argument. The conversion block in
    /// MonsterBehaviour runs on each call while it exists.
    /// </summary>
    private void FuncSkill2()
    {
        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.SS_DirtyRise, 2));
    }



    /// <summary>
    /// The text alternates a name in a size-7.5 bold rich-text header with its localized
    /// description, in the order attack 1, attack 2, utility 1 and utility 2.
    /// </summary>
    public override string GetMonsterSkillDetail()
    {
        StringBuilder skillDes = new StringBuilder();

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Atk1Name));
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Atk1Des) + "\n");
        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Atk2Name));
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Atk2Des) + "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Fun1Name));
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Fun1Des) + "\n");
        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Fun2Name));
        // In this last entry the newline is passed as argument {0} into the localized description
        // rather than appended, so it only appears where that string places {0}.
        skillDes.AppendFormat(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Fun2Des), "\n");

        return skillDes.ToString();
    }

    /// <summary>
    /// The display name comes from the localization table, so it follows the current language.
    /// </summary>
    public override string GetMonsterName()
    {
        return PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Name);
    }

}
