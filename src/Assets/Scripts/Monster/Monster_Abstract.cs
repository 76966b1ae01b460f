/*
 * Declares the members each monster type supplies: its level, shadow values, four combat stats, a
 * probability and an attack-will increment, lists for attack will, annihilation progress and
 * hate-based attack and defence boosts, plus its name, its action and its skill text.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using UnityEngine.UI;

public abstract class MonsterAbstract
{
    public abstract int MonsterLevel { get; }

    public abstract float MaxShadowValue { get; set; }
    public abstract float ShadowValueRestore { get; set; } // 绝对值
    public abstract float InitShadowValue { get; set; } // 初始值

    public abstract int Atk { get; set; }
    public abstract int Hp { get; set; }
    public abstract int PhyDef { get; set; }
    public abstract int MagDef { get; set; }

    public abstract List<float> AtkWillList { get; set; }

    // 挣扎概率
    public abstract float ScareProb { get; set; }

    // 攻击意志增加值
    public abstract float AtkWillPlus { get; set; }

    // 用于湮灭进度管理
    public abstract List<float> ShadowLevelReqList { get; set; }

    // 仇恨值-攻击增幅管理
    public abstract List<float> AtkIncreaseList { get; set; }
    // 仇恨值-防御增幅管理
    public abstract List<float> DefIncreaseList { get; set; }

    public abstract string GetMonsterName();

    /// <summary>
    /// Implementations pick and carry out the monster's action for a single call.
    /// </summary>
    public abstract void MonsterBehaviour();

    public abstract string GetMonsterSkillDetail();
}
