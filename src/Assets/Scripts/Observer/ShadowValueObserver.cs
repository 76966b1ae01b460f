/*
 * Recomputes the monster's shadow level on every notification, stores it on the shared monster
 * holder, and refreshes the shadow bar, level text, percentage and level markers. The last seen
 * level is remembered, so only transitions trigger effects. A rise is just logged. A drop logs,
 * may deal light-grace true damage, and then either puts the monster into breakdown or runs the
 * MagicBook fallbacks. Breakdown entry is filtered by OkToEnterBreakdown, and its heals,
 * skill-stone charges and debuff extensions live in BreakdownEvent.
 */
using System;
using System.Collections.Generic;
using static TinyLightEnum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShadowValueObserver : Observer
{
    /// <summary>
    /// -1 means no level has been seen yet, so the first response records the level without logging
    /// or triggering drop effects.
    /// </summary>
    int lastShadowLevel = -1;  //当前阴影值等级记录

    public ShadowValueObserver() { }

    public override void Response()
    {
        GameObject shadowBar = GameObject.Find("BattleRoom/Panel/ShadowBar");
        GameObject shadowText = GameObject.Find("BattleRoom/Panel/ShadowLevel/ShadowText");
        GameObject shadowPercent = GameObject.Find("BattleRoom/Panel/ShadowPercent");

        // Levels compare the fraction of max shadow against ShadowLevelReqList, whose index 0 is
        // the level-2 threshold and index 1 the level-3 threshold, so the list needs at least two
        // entries. With thresholds 0.4 and 0.75, 60 of 100 shadow (0.6) is level 2.
        float shadowPercentValue = BattleRoomFunction.monsterHolder.CurrShadowValue / BattleRoomFunction.monsterHolder.CurrentMonster.MaxShadowValue;
        if (shadowPercentValue >= BattleRoomFunction.monsterHolder.CurrentMonster.ShadowLevelReqList[1])
        {
            BattleRoomFunction.monsterHolder.CurrShadowLevel = 3;
        }
        else if (shadowPercentValue >= BattleRoomFunction.monsterHolder.CurrentMonster.ShadowLevelReqList[0])
        {
            BattleRoomFunction.monsterHolder.CurrShadowLevel = 2;
        }
        else
        {
            BattleRoomFunction.monsterHolder.CurrShadowLevel = 1;
        }

        #region 阴影等级变化后的处理
        // An unchanged level skips this whole block, so repeated notifications at one level only
        // refresh the UI.
        if (lastShadowLevel != BattleRoomFunction.monsterHolder.CurrShadowLevel)  //若有发生等级变化
        {
            if (lastShadowLevel != -1 && lastShadowLevel > BattleRoomFunction.monsterHolder.CurrShadowLevel)  //若该记录有效则向控制台写入相应提示
            {
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.ShadowLevel_De), BattleRoomFunction.monsterHolder.CurrShadowLevel));

                // The light grace must both exist and report ready. Its true damage is the
                // monster's final max HP times the first coefficient, for example 1000 * 0.05 =
                // 50.
                if (PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(LightGraceType.ShadowLevelDown)
                    && PlayerInfoHolder.gamingPlayer.LightGraceMng.GetLightGrace(LightGraceType.ShadowLevelDown).IsReady())  //牵引证书，等级降低时额外真伤
                {
                    BattleRoomFunction.monsterHolder.ReceiveDamage(
                        new Damage(DamageSource.Other, DamageType.True, false, 
                        BattleRoomFunction.monsterHolder.GetFinalMaxHp() * PlayerInfoHolder.gamingPlayer.LightGraceMng.TryGetCoe1(LightGraceType.ShadowLevelDown)));
                }

                //若满足
                if (OkToEnterBreakdown())
                {
                    BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(StatusType.BreakDown, 1));
                    BreakdownEvent();
                }
                else
                {
                    //但是若对手是魔导书，存在提前拿别的书的代码
                    if (BattleRoomFunction.monsterHolder.CurrentMonster.GetType().ToString() == "MagicBook")
                    {
                        // When breakdown is refused, a MagicBook opponent has a 10% chance to
                        // switch. Otherwise an active MB_InCharge is extended by 1, at most once
                        // while MagicBook.hasDelayTriggered stays set.
                        if (UnityEngine.Random.Range(0f, 1f) <= 0.1f) MagicBook.BadSwitch();
                        else if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.MB_InCharge) && !MagicBook.hasDelayTriggered)  //若魔导书蓄力状态存在，则将其延迟1轮
                        {
                            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(StatusType.MB_InCharge).Extend(1);
                            MagicBook.hasDelayTriggered = true;
                            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Delay));
                        }
                    }
                }
            }
            else if (lastShadowLevel != -1 && lastShadowLevel < BattleRoomFunction.monsterHolder.CurrShadowLevel)
            {
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.ShadowLevel_Up), BattleRoomFunction.monsterHolder.CurrShadowLevel));
            }

            lastShadowLevel = BattleRoomFunction.monsterHolder.CurrShadowLevel;
        }
        #endregion
        #region 更新阴影值UI
        shadowBar.GetComponent<Slider>().value = shadowPercentValue;
        shadowText.GetComponent<TextMeshProUGUI>().text = BattleRoomFunction.monsterHolder.CurrShadowLevel.ToString();
        // One decimal place: a fraction of 0.6 shows as (60.0%).
        shadowPercent.GetComponent<TextMeshProUGUI>().text = $"({(shadowPercentValue*100).ToString("F1")}%)";
        //修改阴影值等级加成标志线位置
        shadowBar.transform.Find("ShadowLevelHint/LV2").localPosition = 
            new Vector3(-3, 183 * BattleRoomFunction.monsterHolder.CurrentMonster.ShadowLevelReqList[0]);
        shadowBar.transform.Find("ShadowLevelHint/LV3").localPosition =
            new Vector3(-3, 183 * BattleRoomFunction.monsterHolder.CurrentMonster.ShadowLevelReqList[1]);
        #endregion
    }

    /// <summary>
    /// 判断是否能够直接进入指定对手晕炸（Breakdown）时对应的状态。
    /// </summary>
    private bool OkToEnterBreakdown()
    {
        // Checks run in a fixed order. Resistance is tested first and blocks silently, so a
        // monster holding both resistance and NWS_Shield gets no shield message. The shield blocks
        // with a console line. ShadowStoneEngraver is always refused, and any other monster may
        // enter breakdown.
        if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.BreakDownResistance))
        {
            return false;  //由晕炸抗性负责的状态不用处理，直接return
        }
        if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.NWS_Shield))
        {
            BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.NWS_BKResis), BattleRoomFunction.monsterHolder.CurrentMonster.GetMonsterName()));
            return false;   //若拥有屏障状态，阻挡晕炸
        }
        if (BattleRoomFunction.monsterHolder.CurrentMonster.GetType().ToString() == "ShadowStoneEngraver")
        {
            return false;  //原初石匠由SE事件负责，阴影达到最高直接return
        }
        return true;
    }

    /// <summary>
    /// 当阴影值状态进入Breakdown后，进入晕炸触发状态时调用该方法，进行状态重置。
    /// </summary>
    private void BreakdownEvent()
    {
        BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag(StatusType.LostChapter_InCharge);  //遗失章节结算，若蓄力触发
        BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag(StatusType.SS_DirtyRise);  //级别归零
        //如果结算时对方是魔导书，触发换书
        if (BattleRoomFunction.monsterHolder.CurrentMonster.GetType().ToString() == "MagicBook")
            MagicBook.BadSwitch();
        //若有担惊受怕证书，触发效果
        if (PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(LightGraceType.BKHealCharge))
        {
            // The heal is rounded up: 155 max HP at a 0.1 coefficient heals 16.
            float healPercent = PlayerInfoHolder.gamingPlayer.LightGraceMng.TryGetCoe1(LightGraceType.BKHealCharge);
            PlayerInfoHolder.gamingPlayer.Heal(Mathf.CeilToInt(PlayerInfoHolder.gamingPlayer.GetMaxHp() * healPercent));
            // The second coefficient is truncated to a charge count, and each pass charges one
            // randomly chosen skill stone that is below its max level.
            int times = (int)PlayerInfoHolder.gamingPlayer.LightGraceMng.TryGetCoe2(LightGraceType.BKHealCharge);
            for (int i = 0; i < times; i++)
            {
                // Scanning for any stone below max before sampling keeps the random search from
                // looping forever; an empty list or all-full stones end the charging early.
                bool anyNotFull = false;  //是否存在未满技能
                foreach (var stone in PlayerInfoHolder.skillStoneManager.SkillStoneList)
                {
                    if (stone.CurrChargeLevel != stone.MaxChargeLevel) anyNotFull = true;
                }
                if (!anyNotFull) break;
                bool hasFound = false;  //标记是否找到未满技能
                int index = 0;
                while (!hasFound)
                {
                    index = UnityEngine.Random.Range(0, PlayerInfoHolder.skillStoneManager.SkillStoneList.Count);
                    if (PlayerInfoHolder.skillStoneManager.SkillStoneList[index].CurrChargeLevel
                        != PlayerInfoHolder.skillStoneManager.SkillStoneList[index].MaxChargeLevel)
                    {
                        hasFound= true;
                    }
                }
                PlayerInfoHolder.skillStoneManager.ChargeSkillStone(index, 1f, true);
            }
        }
        //若有坚信不疑证书
        if (PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(LightGraceType.BKDebuffDelay))
        {
            // Every existing monster debuff is extended by 2; if there are none, a 0.3 TakeDmgUp
            // debuff is added for 1 round instead.
            List<Debuff> debuff = BattleRoomFunction.monsterHolder.BuffMng.GetAllDebuff();
            if (debuff.Count != 0)
            {
                foreach (Debuff d in debuff)
                {
                    d.Extend(2);
                }
            }
            else //若本没有debuff存在，给予一个受伤增加的debuff
            {
                BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.TakeDmgUp, 0.3f, 1);
            }
        }
    }

    public override void Response(object o)
    {

    }
}
