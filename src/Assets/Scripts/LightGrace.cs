/*
 * Holds one light grace: its type, its level from 0 to 3, and per-level coefficient tables chosen
 * in the constructor. Gameplay code reads the value for the current level through GetCoe1 and
 * GetCoe2. The UI builds text through GetName, GetLevel and PrintDescription, which fill localized
 * templates with all three tier values and highlight the current tier. LevelUp raises the level
 * and turns levels past 3 into gold, and IsReady gates triggers by round number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightGrace
{
    //baseline 数值随等级变化 直接用
    TinyLightEnum.LightGraceType lightGraceType;
    /// <summary>
    /// Level 0 makes GetCoe1 and GetCoe2 return 0 and makes the description helpers return empty
    /// strings; levels 1 to 3 index the coefficient lists.
    /// </summary>
    int level;
    /// <summary>
    /// Three entries, one per level, assigned by each listed case except BKDebuffDelay; otherwise
    /// it stays null.
    /// </summary>
    List<float> coeList1;
    /// <summary>
    /// Assigned only for BKHealCharge and CRCDUp; null for every other type.
    /// </summary>
    List<float> coeList2;
    /// <summary>
    /// The current round must exceed this number before IsReady returns true; starts at 0.
    /// </summary>
    int nextRoundNum;

    public int Level { get => level; }

    public LightGrace(TinyLightEnum.LightGraceType lightGraceType, TinyLightEnum.LightGraceLevel level)
    {
        this.lightGraceType = lightGraceType;
        this.level = (int)level;
        nextRoundNum = 0;

        // Each list holds the level 1, 2 and 3 values in order. Most are fractions later shown as
        // percentages, while LVRoundRestoreUp and the second list of BKHealCharge hold whole
        // numbers shown as they are.
        switch (lightGraceType)
        {
            case TinyLightEnum.LightGraceType.BattleStartHeal:
                coeList1 = new List<float> { 0.1f, 0.175f, 0.25f };
                break;
            case TinyLightEnum.LightGraceType.HealEffectUp:
                coeList1 = new List<float> { 0.2f, 0.35f, 0.5f };
                break;
            case TinyLightEnum.LightGraceType.HealAndCharge:
                coeList1 = new List<float> { 0.01f, 0.02f, 0.03f };
                break;
            case TinyLightEnum.LightGraceType.MoreThan60:
                coeList1 = new List<float> { 0.15f, 0.25f, 0.4f };
                break;
            case TinyLightEnum.LightGraceType.DefenceAllDmg:
                coeList1 = new List<float> { 0.1f, 0.175f, 0.25f };
                break;
            case TinyLightEnum.LightGraceType.BKHealCharge:
                coeList1 = new List<float> { 0.075f, 0.15f, 0.25f };
                coeList2 = new List<float> { 20, 35, 50 };
                break;
            case TinyLightEnum.LightGraceType.CRCDUp:
                coeList1 = new List<float> { 0.15f, 0.25f, 0.4f };
                coeList2 = new List<float> { 0.27f, 0.45f, 0.72f };
                break;
            case TinyLightEnum.LightGraceType.DealDmgUp:
                coeList1 = new List<float> { 0.06f, 0.12f, 0.18f };
                break;
            case TinyLightEnum.LightGraceType.SkillShadowCut:
                coeList1 = new List<float> { 0.01f, 0.0175f, 0.025f };
                break;
            case TinyLightEnum.LightGraceType.SkillHeal:
                coeList1 = new List<float> { 0.075f, 0.15f, 0.25f };
                break;
            case TinyLightEnum.LightGraceType.ChargeEffectUp:
                coeList1 = new List<float> { 0.2f, 0.35f, 0.5f };
                break;
            case TinyLightEnum.LightGraceType.NoShieldBuff:
                coeList1 = new List<float> { 0.1f, 0.175f, 0.25f };
                break;
            case TinyLightEnum.LightGraceType.ShadowCutEffectUp:
                coeList1 = new List<float> { 0.05f, 0.1f, 0.15f };
                break;
            case TinyLightEnum.LightGraceType.ShadowLevelDown:
                coeList1 = new List<float> { 0.05f, 0.075f, 0.1f };
                break;
            case TinyLightEnum.LightGraceType.LVRoundRestoreUp:
                coeList1 = new List<float> { 3, 6, 10 };
                break;
            case TinyLightEnum.LightGraceType.ShaValRestoreDown:
                coeList1 = new List<float> { 0.06f, 0.12f, 0.18f };
                break;
            case TinyLightEnum.LightGraceType.NoShadowLevel1:
                coeList1 = new List<float> { 0.1f, 0.175f, 0.25f };
                break;
            case TinyLightEnum.LightGraceType.BKDebuffDelay:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps the level to a list index by subtracting one, so DealDmgUp at level 2 returns
    /// coeList1[1] = 0.12; level 0 returns 0 without touching the list.
    /// </summary>
    public float GetCoe1()
    {
        return level != 0 ? coeList1[level - 1] : 0;
    }
    /// <summary>
    /// Shows all three tiers as percentages with one decimal and wraps the current tier in a
    /// rich-text color tag, so HealEffectUp at level 2 gives "20.0% /
    /// &lt;color=#00CC00&gt;35.0%&lt;/color&gt; / 50.0%". A level outside 1 to 3 yields an empty
    /// string.
    /// </summary>
    public string GetCoe1Des_Percent()
    {
        string coeDescription = "";
        switch (level)
        {
            case 1:
                coeDescription = $"<color=#00CC00>{(coeList1[0] * 100).ToString("F1")}%</color> / {(coeList1[1] * 100).ToString("F1")}% / {(coeList1[2] * 100).ToString("F1")}%";
                break;
            case 2:
                coeDescription = $"{(coeList1[0] * 100).ToString("F1")}% / <color=#00CC00>{(coeList1[1] * 100).ToString("F1")}%</color> / {(coeList1[2] * 100).ToString("F1")}%";
                break;
            case 3:
                coeDescription = $"{(coeList1[0] * 100).ToString("F1")}% / {(coeList1[1] * 100).ToString("F1")}% / <color=#00CC00>{(coeList1[2] * 100).ToString("F1")}%</color>";
                break;
            default:
                break;
        }
        return coeDescription;
    }
    /// <summary>
    /// Same layout but prints raw values with default float formatting, so LVRoundRestoreUp at
    /// level 1 gives "&lt;color=#00CC00&gt;3&lt;/color&gt; / 6 / 10".
    /// </summary>
    public string GetCoe1Des_Int()
    {
        string coeDescription = "";
        switch (level)
        {
            case 1:
                coeDescription = $"<color=#00CC00>{coeList1[0]}</color> / {coeList1[1]} / {coeList1[2]}";
                break;
            case 2:
                coeDescription = $"{coeList1[0]} / <color=#00CC00>{coeList1[1]}</color> / {coeList1[2]}";
                break;
            case 3:
                coeDescription = $"{coeList1[0]} / {coeList1[1]} / <color=#00CC00>{coeList1[2]}</color>";
                break;
            default:
                break;
        }
        return coeDescription;
    }
    /// <summary>
    /// Percent layout over coeList2, used for CRCDUp, where level 3 highlights 72.0%.
    /// </summary>
    public string GetCoe2Des_Percent()
    {
        string coeDescription = "";
        switch (level)
        {
            case 1:
                coeDescription = $"<color=#00CC00>{(coeList2[0] * 100).ToString("F1")}%</color> / {(coeList2[1] * 100).ToString("F1")}% / {(coeList2[2] * 100).ToString("F1")}%";
                break;
            case 2:
                coeDescription = $"{(coeList2[0] * 100).ToString("F1")}% / <color=#00CC00>{(coeList2[1] * 100).ToString("F1")}%</color> / {(coeList2[2] * 100).ToString("F1")}%";
                break;
            case 3:
                coeDescription = $"{(coeList2[0] * 100).ToString("F1")}% / {(coeList2[1] * 100).ToString("F1")}% / <color=#00CC00>{(coeList2[2] * 100).ToString("F1")}%</color>";
                break;
            default:
                break;
        }
        return coeDescription;
    }
    /// <summary>
    /// Raw-value layout over coeList2, used for the 20 / 35 / 50 values of BKHealCharge.
    /// </summary>
    public string GetCoe2Des_Int()
    {
        string coeDescription = "";
        switch (level)
        {
            case 1:
                coeDescription = $"<color=#00CC00>{coeList2[0]}</color> / {coeList2[1]} / {coeList2[2]}";
                break;
            case 2:
                coeDescription = $"{coeList2[0]} / <color=#00CC00>{coeList2[1]}</color> / {coeList2[2]}";
                break;
            case 3:
                coeDescription = $"{coeList2[0]} / {coeList2[1]} / <color=#00CC00>{coeList2[2]}</color>";
                break;
            default:
                break;
        }
        return coeDescription;
    }
    /// <summary>
    /// Same index rule as GetCoe1; at a nonzero level it reads coeList2, which exists only for
    /// BKHealCharge and CRCDUp.
    /// </summary>
    public float GetCoe2()
    {
        return level != 0 ? coeList2[level - 1] : 0;
    }
    public string GetLevel()
    {
        return string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGrace_Lv), level);
    }
    public TinyLightEnum.LightGraceType GetLightGraceType()
    {
        return lightGraceType;
    }
    /// <summary>
    /// The template key is the type name plus "_Des", resolved against ContentLocalKey with
    /// Enum.TryParse; a type without such a key returns a fixed marker string.
    /// </summary>
    public string PrintDescription()
    {
        string originDes;
        string Description = "";
        if (Enum.TryParse($"{lightGraceType.ToString()}_Des", out TinyLightEnum.ContentLocalKey key))
        {
            originDes = PlayerInfoHolder.localization.GetContentString(key);
        }
        else
        {
            return "LightGraceDescriptionNotFound";
        }
        // The switch decides what fills the template placeholders. Most types get one percent
        // string, BKHealCharge gets percent plus raw values, CRCDUp gets two percent strings,
        // LVRoundRestoreUp gets raw values and BKDebuffDelay gets none. An unlisted type returns
        // an empty string.
        switch (lightGraceType)
        {
            case TinyLightEnum.LightGraceType.BattleStartHeal:
            case TinyLightEnum.LightGraceType.HealEffectUp:
            case TinyLightEnum.LightGraceType.HealAndCharge:
            case TinyLightEnum.LightGraceType.MoreThan60:
            case TinyLightEnum.LightGraceType.DefenceAllDmg:
            case TinyLightEnum.LightGraceType.DealDmgUp:
            case TinyLightEnum.LightGraceType.SkillShadowCut:
            case TinyLightEnum.LightGraceType.SkillHeal:
            case TinyLightEnum.LightGraceType.ChargeEffectUp:
            case TinyLightEnum.LightGraceType.NoShieldBuff:
            case TinyLightEnum.LightGraceType.ShadowCutEffectUp:
            case TinyLightEnum.LightGraceType.ShadowLevelDown:
            case TinyLightEnum.LightGraceType.ShaValRestoreDown:
            case TinyLightEnum.LightGraceType.NoShadowLevel1:
                Description = string.Format(originDes, GetCoe1Des_Percent());
                break;
            case TinyLightEnum.LightGraceType.BKHealCharge:
                Description = string.Format(originDes, GetCoe1Des_Percent(),GetCoe2Des_Int());
                break;
            case TinyLightEnum.LightGraceType.CRCDUp:
                Description = string.Format(originDes, GetCoe1Des_Percent(), GetCoe2Des_Percent());
                break;
            case TinyLightEnum.LightGraceType.LVRoundRestoreUp:
                Description = string.Format(originDes, GetCoe1Des_Int());
                break;
            case TinyLightEnum.LightGraceType.BKDebuffDelay:
                Description = originDes;
                break;
            default:
                break;
        }
        return Description;
    }
    /// <summary>
    /// Adds newLevel levels, capped at 3, and pays 100 in-game gold per level beyond 3. For
    /// example, a level 2 grace receiving 2 levels reaches 4, so its level becomes 3 and (2 + 2 -
    /// 3) * 100 = 100 gold is added.
    /// </summary>
    public void LevelUp(int newLevel)
    {
        // A level-0 grace only raises an error message box; execution continues into the normal
        // upgrade path.
        if (level == 0) ConfirmAndMessage.CfmMsg.MessageBox($"ERROR: Light Grace lv{level} level up, newLevel: {newLevel}", TinyLightEnum.MessageButtonEvents.Default);
        // Landing exactly on 3 still takes this branch and shows the upgrade message, not the
        // max-level one.
        if (level + newLevel <= 3)
        {
            level += newLevel;
            ConfirmAndMessage.CfmMsg.MessageBox(string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGrace_Upgrade), GetName(), GetLevel()), TinyLightEnum.MessageButtonEvents.Default);
        }
        else
        {
            int num = (level + newLevel - 3) * 100;
            level = 3;
            PlayerInfoHolder.gamingPlayer.AddInGameGold(num);
            ConfirmAndMessage.CfmMsg.MessageBox(string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGrace_MaxLevel), GetName(), num), TinyLightEnum.MessageButtonEvents.Default);
        }
    }
    /// <summary>
    /// The name key is the type name itself parsed as ContentLocalKey; without a matching member, a
    /// fixed marker string is returned.
    /// </summary>
    public string GetName()
    {
        if (Enum.TryParse<TinyLightEnum.ContentLocalKey>(lightGraceType.ToString(), out TinyLightEnum.ContentLocalKey key))
        {
            return PlayerInfoHolder.localization.GetContentString(key);
        }
        else
        {
            return "LightGraceNameNotFound";
        }
    }
    /// <summary>
    /// Ready whenever the current round is past nextRoundNum. A successful check on ShadowLevelDown
    /// in round 5 sets nextRoundNum to 7, so rounds 6 and 7 return false and round 8 is ready
    /// again. Other types never move nextRoundNum.
    /// </summary>
    public bool IsReady()
    {
        if (BattleRoomFunction.roundCounter.GetRoundNum() > nextRoundNum)
        {
            if (lightGraceType == TinyLightEnum.LightGraceType.ShadowLevelDown) nextRoundNum = BattleRoomFunction.roundCounter.GetRoundNum() + 2;
            return true;
        }
        else return false;
    }
}
