/*
 * Runs one monster's turns. It raises a shield status on round 1, then each turn picks between two
 * physical attacks or between re-shielding and a self-heal. The shieldSkillLimit field links
 * MonsterBehaviour and FuncSkill1: each shield cast pushes the earliest possible recast six rounds
 * ahead. AtkSkill2 and FuncSkill2 read or grow the first shield stored under ShieldTag.NWS in the
 * holder's ShieldMng, while FuncSkill1 only adds the NWS_Shield status. FuncSkill2 shrinks all its
 * effects when the NWS_Weakness status is present.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using static TinyLightEnum;

public class NorthWellShield: MonsterAbstract{
    private int monsterLevel;

    /// <summary>
    /// The constructor assigns none of these stat fields, so each stays at its default zero until
    /// its property setter assigns it.
    /// </summary>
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
    /// The round number the current round must exceed before MonsterBehaviour may choose FuncSkill1
    /// from its random branch. It starts at 0, so no round limit applies before the first cast.
    /// </summary>
    private int shieldSkillLimit;

    public override int MonsterLevel
    {
        get
        {
            return monsterLevel;
        }
    }

    public override float MaxShadowValue
    {
        get
        {
            return maxShadowValue;
        }
        set
        {
            maxShadowValue = value;
        }
    }

    public override float ShadowValueRestore
    {
        get
        {
            return shadowValueRestore;
        }
        set
        {
            shadowValueRestore = value;
        }
    }

    public override float InitShadowValue
    {
        get
        {
            return initShadowValue;
        }
        set
        {
            initShadowValue = value;
        }
    }

    public override int Atk
    {
        get
        {
            return atk;
        }
        set
        {
            atk = value;
        }
    }

    public override int Hp
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
        }
    }

    public override int PhyDef
    {
        get
        {
            return phyDef;
        }
        set
        {
            phyDef = value;
        }
    }

    public override int MagDef
    {
        get
        {
            return magDef;
        }
        set
        {
            magDef = value;
        }
    }

    public override List<float> AtkWillList
    {
        get
        {
            return atkWillList;
        }
        set
        {
            atkWillList = value;
        }
    }

    public override float ScareProb
    {
        get
        {
            return scareProb;
        }
        set
        {
            scareProb = value;
        }
    }

    public override float AtkWillPlus
    {
        get
        {
            return atkWillPlus;
        }
        set
        {
            atkWillPlus = value;
        }
    }

    public override List<float> ShadowLevelReqList
    {
        get
        {
            return shadowLevelReqList;
        }
        set
        {
            shadowLevelReqList = value;
        }
    }

    public override List<float> AtkIncreaseList
    {
        get
        {
            return atkIncreaseList;
        }
        set
        {
            atkIncreaseList = value;
        }
    }

    public override List<float> DefIncreaseList
    {
        get
        {
            return defIncreaseList;
        }
        set
        {
            defIncreaseList = value;
        }
    }

    public NorthWellShield(){
        // The level is copied from the player's in-game level when the monster is constructed and
        // is not updated afterwards.
        monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;

        atkWillList = new List<float>();
        shadowLevelReqList = new List<float>();
        atkIncreaseList = new List<float>();
        defIncreaseList = new List<float>();

        shieldSkillLimit = 0;
    }

    public override void MonsterBehaviour(){
        // Round 1 always casts the shield and ends the turn, whatever WillAttack would return.
        if(BattleRoomFunction.roundCounter.GetRoundNum() == 1)
        {//判断盾牌施加
            FuncSkill1();
            return;
        }

        if(BattleRoomFunction.monsterHolder.WillAttack())
        {
            // Each attack has an even 50% chance.
            if(Random.Range(0f, 1f) <= 0.5f)
            {//做出攻击
                AtkSkill1();
            }
            else{//攻击
                AtkSkill2();
            }
        }
        else{
            // The shield needs a roll of 60% or less, no current NWS_Shield status and a round
            // past the limit. For example, a cast on round 1 sets the limit to 7, so round 8 is
            // the earliest recast.
            if((Random.Range(0f, 1f) <= 0.6f) && 
                !BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.NWS_Shield) &&
                (BattleRoomFunction.roundCounter.GetRoundNum() > shieldSkillLimit)
                )
            {//做出功能
                FuncSkill1();
            }
            else{//功能
                FuncSkill2();
            }
        }
    }

    /// <summary>
    /// Deals physical damage equal to final attack times the damage-up rate. Before the hit, a 35%
    /// roll adds a 14% attack buff with duration argument 2.
    /// </summary>
    private void AtkSkill1(){
        // The damage value is computed before the buff roll, so a buff added here cannot raise
        // this hit.
        Damage DMG0 = new Damage(DamageSource.Monster, DamageType.Phy, false, 1.00f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());

        if(Random.Range(0f, 1f) <= 0.35f){//影被攻击用时提高攻击力
            BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.Atk, 0.14f, 2);//14%
        }

        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Atk1Name)));//"『{0}』使用了 {1}"
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(DMG0);//"[{0}] 的资产: 支离破碎的圣光"
    }

    /// <summary>
    /// Deals 75% physical damage, plus half the value of the first NWS-tagged shield when one
    /// exists. For example, attack 100, rate 1 and shield 40 give 75 + 20 = 95.
    /// </summary>
    private void AtkSkill2(){
        string stringConsole = string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Atk2Name));//"『{0}』使用了 {1}"
        Damage DMG0 = new Damage(DamageSource.Monster, DamageType.Phy, false, 0.75f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());

        if(BattleRoomFunction.monsterHolder.ShieldMng.IsShieldWithTagExist(ShieldTag.NWS)){
            DMG0.DmgValue += BattleRoomFunction.monsterHolder.ShieldMng.GetShieldByTag(ShieldTag.NWS)[0].ShieldValue * 0.5f;//50%
            // When the shield bonus applies, the generic use message is replaced by the
            // shield-specific text.
            stringConsole = PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Atk2Tell);
        }

        BattleRoomFunction.console.Write(stringConsole);
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(DMG0);//"[{0}] 的资产: 能量匮机"
    }

    /// <summary>
    /// Sets the recast limit before adding the status, so MonsterBehaviour's round check already
    /// uses the new limit on later turns.
    /// </summary>
    private void FuncSkill1(){
        shieldSkillLimit = BattleRoomFunction.roundCounter.GetRoundNum() + 6;//6
        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(StatusType.NWS_Shield));//"盾牌"
    }

    /// <summary>
    /// Restores the monster itself. Without NWS_Weakness, it cuts the shadow value to 80%, heals
    /// 10% of max HP and grows the shield by 5% of max HP; with weakness, the figures drop to 96%,
    /// 2% and 1%.
    /// </summary>
    private void FuncSkill2(){
        string consoleString = "";

        if(!BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.NWS_Weakness)){
/*NA!*/     consoleString = string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Tell1), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Name));//"「『{0}』使用了 {1}」"
            BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue * 0.8f);//20%
            // The heal is rounded up. For example, max HP 1005 heals 101, and the shield grows by
            // 51.
            BattleRoomFunction.monsterHolder.Heal(Mathf.CeilToInt(0.1f * BattleRoomFunction.monsterHolder.GetFinalMaxHp()));//10%
            if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.NWS_Shield)){
                // Index [0] assumes that an NWS-tagged shield exists whenever the NWS_Shield
                // status does.
                BattleRoomFunction.monsterHolder.ShieldMng.GetShieldByTag(ShieldTag.NWS)[0].ShieldValue += Mathf.CeilToInt(0.05f * BattleRoomFunction.monsterHolder.GetFinalMaxHp());//5%
                consoleString += PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Tell2);//[], 注入了生命之力
            }
        }
        else{
/*DA!*/     consoleString = string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Tell3), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Name));//"「『{0}』使用了 {1}」"
            BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue * 0.96f);//96%
            BattleRoomFunction.monsterHolder.Heal(Mathf.CeilToInt(0.02f * BattleRoomFunction.monsterHolder.GetFinalMaxHp()));//2%
            if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.NWS_Shield)){
                BattleRoomFunction.monsterHolder.ShieldMng.GetShieldByTag(ShieldTag.NWS)[0].ShieldValue += Mathf.CeilToInt(0.01f * BattleRoomFunction.monsterHolder.GetFinalMaxHp());//1%
                consoleString += PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Tell4);//[], 注入了微弱的生命之力
            }
        }

        BattleRoomFunction.console.Write(consoleString);
    }

    /// <summary>
    /// Lists the four skills, each as a bold size-7.5 heading followed by its localized
    /// description. The last description gets no trailing newline.
    /// </summary>
    public override string GetMonsterSkillDetail()
    {
        StringBuilder skillDes = new StringBuilder();

/*1*/   skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Atk1Name));//breaktail
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Atk1Des) + "\n");

/*2*/   skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Atk2Name));//breaktail
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Atk2Des) + "\n");

/*3*/   skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun1Name));//breaktail
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun1Des) + "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Name));//breaktail
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Fun2Des));

        return skillDes.ToString();
    }

    public override string GetMonsterName()
    {
        return PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_Name);
    }

}
