/*
 * Defines a monster whose turn logic, run through MonsterBehaviour, rotates between a scheduled
 * stat-stealing skill, a plain physical attack and a feather status that forces attacks. The
 * scheduled skill fires when the shared round counter equals nextSkillRound, then pushes that
 * round three ahead. nextSkillRound is the only field that carries turn state between calls.
 * Off-schedule turns attack whenever SB_SecretFeather is on the shared monster holder. Otherwise
 * the holder's WillAttack picks between attacking and applying that status. Every action is
 * written to the battle console with localized skill names.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using static TinyLightEnum;

public class StrangeBird : MonsterAbstract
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
    /// <summary>
    /// Round number on which FuncSkill1 fires next; it starts at 2, and each use of FuncSkill1
    /// moves it to that use's round plus 3.
    /// </summary>
    private int nextSkillRound;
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
    /// <summary>
    /// Copies the player's in-game level, so PlayerInfoHolder.gamingPlayer must already exist when
    /// a StrangeBird is built; the four stat lists start empty here.
    /// </summary>
    public StrangeBird() : base()
    {
        this.monsterLevel = PlayerInfoHolder.gamingPlayer.InGameLevel;
        this.atkWillList = new List<float>();
        this.shadowLevelReqList = new List<float>();
        this.atkIncreaseList = new List<float>();
        this.defIncreaseList = new List<float>();
        this.nextSkillRound = 2;    //默认第二轮出技能
    }
    #endregion
    #region 方法
    /// <summary>
    /// Picks exactly one action per call. The schedule takes priority over the feather status, and
    /// the feather status over the holder's attack roll. Because FuncSkill2 applies that status,
    /// the turns after a non-attacking turn attack for as long as the status exists, unless the
    /// scheduled skill's round comes first.
    /// </summary>
    public override void MonsterBehaviour()
    {
        //若达到释放技能的轮数，释放技能
        if (BattleRoomFunction.roundCounter.GetRoundNum() == nextSkillRound)
        {
            FuncSkill1();
        }
        else
        {
            //若安全羽翼存在，释放SF普攻
            if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.SB_SecretFeather))
            {
                AtkSkill1();
            }
            else
            {
                //判断是否攻击
                if (BattleRoomFunction.monsterHolder.WillAttack()) AtkSkill1();
                else FuncSkill2();
            }
        }
    }
    /// <summary>
    /// 攻击技能1：普通攻击
    /// </summary>
    private void AtkSkill1()
    {
        // Raw damage is the holder's final attack times its final damage-up rate: 80 attack at a
        // 1.25 rate gives 100.
        Damage damage = new Damage(DamageSource.Monster, DamageType.Phy, false,
            1f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Atk1Name)));
        PlayerInfoHolder.gamingPlayer.ReceiveDamage(damage);
    }

    /// <summary>
    /// Steals two different stats from the player. Each chosen stat gets a 99-round debuff on the
    /// player and a matching 99-round buff on the monster, sized so the monster gains the same
    /// absolute amount the player loses.
    /// </summary>
    private void FuncSkill1()
    {
        // Rescheduling happens first: a use in round 2 sets the next use to round 5, which leaves
        // rounds 3 and 4 for other actions.
        nextSkillRound = BattleRoomFunction.roundCounter.GetRoundNum() + 2 + 1;   //持续两轮，下一轮结束前+2
        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Use), GetMonsterName(), PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Fun1Name)));
        List<int> skillIndexList = new List<int>();  //记录要执行的两个技能编号
        // Draws repeat until two distinct indices are held, so one stat is never stolen twice in a
        // single use; the integer Random.Range excludes its upper bound, giving 0 to 3.
        while (skillIndexList.Count != 2)
        {
            int index = UnityEngine.Random.Range(0, 4);  //0：atk  1：hp   2：pdef   3：mdef
            if (!skillIndexList.Contains(index)) skillIndexList.Add(index);
        }

        foreach (int index in skillIndexList)  //两次执行
        {
            float buffRate = 0f;
            switch (index)
            {
                case 0:    //攻击减少10%，等量增益给怪物，某轮内持久
                    // The 10% share is measured before the debuff is added, so it uses the
                    // player's unreduced final attack.
                    float gamingPlayerAtkValue = PlayerInfoHolder.gamingPlayer.GetFinalAtk() * 0.1f;
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(NewDebuffType.Atk, 0.1f, 99);
                    // Turns the stolen amount into a rate of the monster's own attack, rounded to
                    // three decimals through a string round trip: stealing 20 from a monster with
                    // 80 final attack gives 0.25.
                    buffRate = float.Parse((gamingPlayerAtkValue / BattleRoomFunction.monsterHolder.GetFinalAtk()).ToString("F3"));   //保留3位小数
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.Atk, buffRate, 99);
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Steal0), PlayerInfoHolder.playerInfo.PlayerName));
                    break;
                case 1:     //生命百分比减少20%，等量增益给怪物，某轮内持久
                    // Same idea for health, computed before the player's debuff lands: 20% of a
                    // 300 max HP over a monster's 400 final max HP gives 0.15.
                    buffRate = float.Parse((PlayerInfoHolder.gamingPlayer.GetMaxHp() * 0.2f / BattleRoomFunction.monsterHolder.GetFinalMaxHp()).ToString("F3"));   //保留3位小数
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(NewDebuffType.Hp, 0.2f, 99);
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.Hp, buffRate, 99);
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Steal1), PlayerInfoHolder.playerInfo.PlayerName));
                    break;
                case 2:     //物防降低20%，等量增益给怪物，某轮内持久
                    // Both defense rates are first turned back into defense values. A player rate
                    // of 0.6 is 200 defense, and 20% of that is 40. Against a monster rate of 0.75
                    // (100 defense), the buff rate is 0.4.
                    buffRate = float.Parse((((300f / PlayerInfoHolder.gamingPlayer.GetFinalPdefRate() - 300f) * 0.2f) /
                        (300f / BattleRoomFunction.monsterHolder.GetFinalPdefRate() - 300f)).ToString("F3"));   //保留3位小数
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(NewDebuffType.PDef, 0.2f, 99);
                    //defRate的计算公式是  defRate = 300/(300+def)，所以defValue = 300/defRate-300
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.PDef, buffRate, 99);
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Steal2), PlayerInfoHolder.playerInfo.PlayerName));
                    break;
                case 3:     //法防降低20%，等量增益给怪物，某轮内持久
                    buffRate = float.Parse((((300f / PlayerInfoHolder.gamingPlayer.GetFinalMdefRate() - 300f) * 0.2f) /
                        (300f / BattleRoomFunction.monsterHolder.GetFinalMdefRate() - 300f)).ToString("F3"));   //保留3位小数
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddDebuff(NewDebuffType.MDef, 0.2f, 99);
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.MDef, buffRate, 99);
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Steal3), PlayerInfoHolder.playerInfo.PlayerName));
                    break;
            }
        }
    }

    /// <summary>
    /// Applies SB_SecretFeather with a value of 2; while it exists, MonsterBehaviour skips the
    /// attack roll and attacks.
    /// </summary>
    private void FuncSkill2()
    {
        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(StatusType.SB_SecretFeather, 2));
    }

    /// <summary>
    /// Builds the TextMeshPro rich-text sheet: a bold size-7.5 name line then a description for
    /// each of the three skills, with no newline after the last one.
    /// </summary>
    public override string GetMonsterSkillDetail()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Atk1Name));
        sb.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Atk1Des) + "\n");
        sb.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Fun1Name));
        sb.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Fun1Des) + "\n");
        sb.AppendFormat("<size=7.5><b>{0}</b></size>\n", PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Fun2Name));
        sb.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Fun2Des));
        return sb.ToString();
    }
    public override string GetMonsterName()
    {
        return PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.SB_Name);
    }
    #endregion
}
