/*
 * Models one timed or untimed combat effect on the player or the monster, and carries the side
 * effects of gaining, losing and changing it. A StatusManager holds each instance, calls
 * OnAddBehaviour after adding it and OnRemoveBehaviour before dropping it. The setters, Refresh
 * and Extend refresh the displays through both the player's and the monster's managers, because a
 * status keeps no reference to its owner. Expiry is stored as an absolute round number taken from
 * the shared round counter. PrintDescription, PrintParameter and PrintDuration turn this state
 * into localized text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Status
{
    /// <summary>
    /// Fixed at construction. It selects every type-specific branch below and is the key that
    /// managers use for lookup, duplicate checks and removal.
    /// </summary>
    private TinyLightEnum.StatusType statusType;
    private int duration;
    /// <summary>
    /// Absolute round at which RoundRefresh drops the status: the current round plus duration plus
    /// 1, or -1 for an untimed status.
    /// </summary>
    private int statusEndRoundNum;
    /// <summary>
    /// Stack counts and amounts whose meaning depends on the type. They change only through the
    /// setters, so that every change also refreshes the displays.
    /// </summary>
    private int intParameter;
    private float floatParameter;


    public TinyLightEnum.StatusType StatusType { get => statusType; }
    public int Duration { get => duration; }
    public int StatusEndRoundNum { get => statusEndRoundNum; }
    public int IntParameter { get => intParameter; }
    public float FloatParameter { get => floatParameter; }

    public Status(TinyLightEnum.StatusType type)
    {
        statusType = type;
        // Untimed form: both fields are -1, and PrintDuration returns an empty string for it.
        duration = statusEndRoundNum = -1;
    }
    public Status(TinyLightEnum.StatusType type,int statusDuration )
    {
        statusType = type;
        duration = statusDuration;
        // Example: a status built during round 3 with duration 2 gets end round 6. PrintDuration
        // shows 2 in round 3 and 0 in round 5, and RoundRefresh removes it when the counter reads
        // 6.
        statusEndRoundNum = BattleRoomFunction.roundCounter.GetRoundNum() + duration + 1;
    }

    public void SetIntParameter(int setValue)
    {
        intParameter = setValue;
        // For ShadowBackCount the count is compared with a threshold set by the map level, and
        // hitting it exactly puts ShadowBack on the monster. This type is never removed here at
        // zero, because the zero rule sits in the else branch.
        if (statusType == TinyLightEnum.StatusType.ShadowBackCount)
        {
            int targetNum = 0, statusDuration = 0;
            // Example: on Level2 the threshold is 4, so setting the count to 4 adds ShadowBack
            // lasting 3 rounds. On a level not listed, both values stay 0 and the match happens at
            // a count of 0.
            switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
            {
                case TinyLightEnum.MapLevel.Level1:
                    targetNum = 5;
                    statusDuration = 2;
                    break;
                case TinyLightEnum.MapLevel.Level2:
                    targetNum = 4;
                    statusDuration = 3;
                    break;
                case TinyLightEnum.MapLevel.Level3:
                    targetNum = 3;
                    statusDuration = 4;
                    break;
            }

            if (intParameter == targetNum)
            {
                // ShadowBack's OnAddBehaviour then removes the monster's ShadowBackCount.
                // AddStatus does nothing if the monster already has ShadowBack.
                BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.ShadowBack, statusDuration));
            }
        }
        else if (statusType != TinyLightEnum.StatusType.Knight_LightBlade && intParameter == 0)
        {
            //如果狀態層數歸0則清掉該狀態
            PlayerInfoHolder.gamingPlayer.StatusMng.TryRemoveStatusByTag(statusType);
            // Removal is also tried on the monster because the status keeps no owner reference,
            // and each match runs its OnRemoveBehaviour. Knight_LightBlade is exempt from this
            // zero rule and stays listed at zero.
            BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag(statusType);
        }
        // Both displays are refreshed after every change, and each UpdateStatus only signals the
        // watcher that matches its own manager.
        PlayerInfoHolder.gamingPlayer.StatusMng.UpdateStatus();
        BattleRoomFunction.monsterHolder.StatusMng.UpdateStatus();
    }

    public void SetFloatParameter(float setValue)
    {
        // Unlike SetIntParameter, there is no threshold check and no removal at zero.
        floatParameter = setValue;
        PlayerInfoHolder.gamingPlayer.StatusMng.UpdateStatus();
        BattleRoomFunction.monsterHolder.StatusMng.UpdateStatus();
    }

    /// <summary>
    /// 刷新狀態持續時間
    /// </summary>
    public void Refresh()
    {
        // Restarts the timer from the current round using the stored duration, which discards any
        // Extend. Example: duration 2 refreshed in round 7 gives end round 10.
        statusEndRoundNum =  BattleRoomFunction.roundCounter.GetRoundNum() + duration + 1;
        PlayerInfoHolder.gamingPlayer.StatusMng.UpdateStatus();
        BattleRoomFunction.monsterHolder.StatusMng.UpdateStatus();
    }
    /// <summary>
    /// 延長某狀態現有回合數
    /// </summary>
    public void Extend(int i)
    {
        // Only the end round moves and duration stays the same, so PrintDuration grows by i while
        // a later Refresh goes back to the original length. Example: end round 6 extended by 2
        // becomes 8.
        statusEndRoundNum += i;
        PlayerInfoHolder.gamingPlayer.StatusMng.UpdateStatus();
        BattleRoomFunction.monsterHolder.StatusMng.UpdateStatus();
    }

    /// <summary>
    /// 讀取各狀態說明文檔，並進行格式化之處理
    /// </summary>
    /// <returns></returns>
    public string PrintDescription()
    {
        string inputDes = "";
        // The localization key is found by name, the type name plus "_Des" (for example
        // ShadowBackCount_Des), parsed into ContentLocalKey. A type with no such key returns the
        // fixed not-found text.
        if (TinyLightEnum.ContentLocalKey.TryParse(statusType.ToString() + "_Des", out TinyLightEnum.ContentLocalKey result))
        {
            inputDes = PlayerInfoHolder.localization.GetContentString(result);
        }
        else
        {
            return "StatusDescriptionNotFound";
        }
        string finalDes = "";
        // The switch chooses which arguments fill the text's placeholders: {0} gets the parameter
        // or the remaining rounds, and {1} gets the remaining rounds or a line break. A type with
        // no case returns an empty string even when its text exists.
        switch (statusType)
        {
            case TinyLightEnum.StatusType.AtkWillPlus:
            case TinyLightEnum.StatusType.Mushroom:
            case TinyLightEnum.StatusType.SS_CagedLight:
            case TinyLightEnum.StatusType.SE_Skillstone:
            case TinyLightEnum.StatusType.Knight_MustCrit:
            case TinyLightEnum.StatusType.Mage_MLMark:
                finalDes = string.Format(inputDes, PrintParameter());
                break;
            case TinyLightEnum.StatusType.ShadowBackCount:
                finalDes = string.Format(inputDes, PrintParameter(), "\n");
                break;
            case TinyLightEnum.StatusType.NWS_Shield:
            case TinyLightEnum.StatusType.MB_Alfa:
            case TinyLightEnum.StatusType.MB_Beta:
            case TinyLightEnum.StatusType.MB_Gama:
            case TinyLightEnum.StatusType.Knight_InDefence:
                // These texts are returned as they are, without string.Format.
                finalDes = inputDes;
                break;
            case TinyLightEnum.StatusType.SE_Engraver:
            case TinyLightEnum.StatusType.Knight_LightBlade:
                finalDes = string.Format(inputDes, PrintParameter(), PrintDuration());
                break;
            case TinyLightEnum.StatusType.ShadowBack:
            case TinyLightEnum.StatusType.BreakDown:
            case TinyLightEnum.StatusType.BreakDownResistance:
            case TinyLightEnum.StatusType.SB_SecretFeather:
            case TinyLightEnum.StatusType.LostChapter_InCharge:
            case TinyLightEnum.StatusType.NWS_Weakness:
            case TinyLightEnum.StatusType.SS_LightCage:
            case TinyLightEnum.StatusType.SS_DirtyRise:
            case TinyLightEnum.StatusType.MB_InCharge:
                finalDes = string.Format(inputDes, PrintDuration());
                break;
        }

        return finalDes;
    }

    /// <summary>
    /// 當加入此狀態時附帶產生的會影響遊戲機制的行為之處理，效果描述傳遞物件請使用以下繁體中文字串：
    /// [Knight_MustCrit]- 敵人在此狀態下無法閃避玩家的攻擊。
    /// [KnightInDefence]- 開啟護盾。
    /// [Knight_LightBlade]- 擊敗怪物後「光之力」相關屬性。
    /// [ShadowBackCount]- 開啟「亡者歸來」累積之訊息提示。
    /// [ShadowBack]- 開啟「亡者歸來」之訊息提示。
    /// [BreakDown]- 開啟「破防」之訊息提示。
    /// [SB_SecretFeather]- 開啟「秘密之羽」之視覺動畫效果與訊息提示。
    /// [LostChapter_InCharge]- 開啟「失落的一章」充能中之訊息提示。
    /// [NWS_Shield]- 提供「空無罪狀」護盾。
    /// [NWS_Weakness]- 開啟「空無罪狀」虛弱中之訊息提示。
    /// [SS_CagedLight]- 開啟「囚光的少女」增加之訊息提示。
    /// [SS_LightCage]- 開啟「晦暗的光牢」囚光狀態之訊息提示。
    /// [SS_DirtyRise]- 開啟「污穢喧囂」之訊息提示。
    /// [SE_Skillstone]- 開啟「技能石」之視覺動畫效果與訊息提示。
    /// [SE_Engraver]- 開啟「鐫刻者」之訊息提示。
    /// [MB_Alfa]- 切換為作用「阿法」之訊息提示。
    /// [MB_Beta]- 切換為作用「貝塔」之訊息提示。
    /// [MB_Gama]- 切換為作用「伽瑪」之訊息提示。
    /// </summary>
    public void OnAddBehaviour()
    {
        // Runs once, from StatusManager.AddStatus, after the status is in the list and before the
        // display refresh. Most cases only write a localized combat line; the cases below also
        // change the monster's buffs, shields or values.
        switch (statusType)
        {
            case TinyLightEnum.StatusType.Knight_MustCrit:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Knight_DSMustCrit));
                break;
            case TinyLightEnum.StatusType.Knight_InDefence:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Knight_GuardEnter), PlayerInfoHolder.playerInfo.PlayerName));
                break;
            case TinyLightEnum.StatusType.Knight_LightBlade:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Knight_LBOn), PlayerInfoHolder.playerInfo.PlayerName));
                break;
            case TinyLightEnum.StatusType.ShadowBack:
                // ShadowBack flags the monster, drops the count status that led here, sets the
                // current shadow value to half of MaxShadowValue, and grants Dmg and TakeDmgDown
                // buffs of 0.5 that last this status's duration.
                BattleRoomFunction.monsterHolder.HasShadowBackTriggered = true;
                BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag(TinyLightEnum.StatusType.ShadowBackCount);
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Tide_Trigger), BattleRoomFunction.monsterHolder.CurrentMonster.GetMonsterName(), duration));
                BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrentMonster.MaxShadowValue * 0.5f);
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.Dmg, 0.5f, duration);
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.TakeDmgDown, 0.5f, duration);
                break;
            case TinyLightEnum.StatusType.BreakDown:
                // BreakDown always adds a one-round TakeDmgUp debuff of 0.5. In a special room
                // running the ShadowCutUP battle, a second identical debuff is added.
                BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.TakeDmgUp, 0.5f, 1);
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.BK_Enter), BattleRoomFunction.monsterHolder.CurrentMonster.GetMonsterName()));
                if(PlayerInfoHolder.gamingPlayer.CurrRoom.Type == TinyLightEnum.RoomType.Special &&
                    SpecialRoomFunction.currentPlan.SelectedBattleType == TinyLightEnum.SpecialBattleType.ShadowCutUP)
                {
                    BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.TakeDmgUp, 0.5f, 1);
                }
                break;
            case TinyLightEnum.StatusType.ShadowBackCount:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Tide_Ready));
                break;
            case TinyLightEnum.StatusType.SB_SecretFeather:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_FeatherAdd));
                break;
            case TinyLightEnum.StatusType.Mushroom:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_SporeGrow));
                break;
            case TinyLightEnum.StatusType.LostChapter_InCharge:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_LCChargeOn), BattleRoomFunction.monsterHolder.CurrentMonster.GetMonsterName()));
                break;
            case TinyLightEnum.StatusType.NWS_Shield:
                // Adds a shield worth 20% of the monster's final max HP (1000 HP gives 200), with
                // duration argument 99 and tag NWS. It also adds a 0.25 Dmg buff tagged NWS_DmgUp
                // so it can be found by tag.
                BattleRoomFunction.monsterHolder.ShieldMng.AddShield(0.2f * BattleRoomFunction.monsterHolder.GetFinalMaxHp(), 99, TinyLightEnum.ShieldTag.NWS);
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.Dmg, 0.25f, 99, TinyLightEnum.BuffDebuffTag.NWS_DmgUp);
                break;
            case TinyLightEnum.StatusType.SS_CagedLight:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_SSCageOn));
                break;
            case TinyLightEnum.StatusType.SS_LightCage:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_SSCageAdd));
                break;
            case TinyLightEnum.StatusType.SS_DirtyRise:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_IRAdd));
                // Expects the monster to hold SS_CagedLight already, since GetStatus returns null
                // when it is absent. The old amount is read before it is cut, so the buffs below
                // use it.
                float cagedLight = BattleRoomFunction.monsterHolder.StatusMng.
                    GetStatus(TinyLightEnum.StatusType.SS_CagedLight).FloatParameter;
                BattleRoomFunction.monsterHolder.StatusMng.
                    GetStatus(TinyLightEnum.StatusType.SS_CagedLight).
                    SetFloatParameter(0.6f * cagedLight);
                // 40% of the old amount moves into buffs. Example: caged light 50 is cut to 30,
                // and the 20 moved gives Atk +0.2 and PDef and MDef +0.5 each; the message shows
                // 20.0.
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.Atk, cagedLight * 0.4f*0.01f, 99);
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.PDef, cagedLight * 0.4f*0.025f, 99);
                BattleRoomFunction.monsterHolder.BuffMng.AddBuff(TinyLightEnum.NewBuffType.MDef, cagedLight * 0.4f*0.025f, 99);
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.SS_Assi), (cagedLight* 0.4f).ToString("F1")));
                break;
            case TinyLightEnum.StatusType.SE_Skillstone:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_StoneAdd));
                break;
            case TinyLightEnum.StatusType.SE_Engraver:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_EngraverAdd));
                break;
            case TinyLightEnum.StatusType.MB_Debug:
                // MB_Debug has no add effect.
                break;
            case TinyLightEnum.StatusType.MB_Alfa:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.MB_Switch), "α"));
                break;
            case TinyLightEnum.StatusType.MB_Beta:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.MB_Switch), "β"));
                break;
            case TinyLightEnum.StatusType.MB_Gama:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.MB_Switch), "γ"));
                break;
            case TinyLightEnum.StatusType.MB_InCharge:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_MBChargeOn));
                break;
        }
    }


    public void OnRemoveBehaviour()
    {
        int resistanceDuration;
        // Runs from StatusManager before the status leaves the list, either on expiry in
        // RoundRefresh or on removal by type. resistanceDuration is declared above because all
        // switch cases share one scope.
        switch (statusType)
        {
            case TinyLightEnum.StatusType.Knight_InDefence:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Knight_GuardOff));
                break;
            case TinyLightEnum.StatusType.Knight_LightBlade:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Knight_LBOff), PlayerInfoHolder.playerInfo.PlayerName));
                break;
            case TinyLightEnum.StatusType.Mage_MLMark:
                // A Mage_MLMark removed with 6 or more stacks gives the player a 0.3
                // LightValueRestore buff for 2 rounds. Fewer stacks give nothing.
                if (IntParameter >= 6)
                {
                    PlayerInfoHolder.gamingPlayer.BuffMng.AddBuff(TinyLightEnum.NewBuffType.LightValueRestore, 0.3f, 2);
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Mage_FMLightValue));
                }
                break;
            case TinyLightEnum.StatusType.ShadowBack:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Tide_Invalid));
                break;
            case TinyLightEnum.StatusType.BreakDown:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.BK_Off));
                resistanceDuration = 0;
                // The resistance length follows the map level: 3, 4 or 5 rounds for Level1 to
                // Level3, and 0 for any other level. It always goes on the monster, and AddStatus
                // ignores it if the monster already has BreakDownResistance.
                switch (PlayerInfoHolder.gamingPlayer.CurrMapLevel)
                {
                    case TinyLightEnum.MapLevel.Level1:
                        resistanceDuration = 3;
                        break;
                    case TinyLightEnum.MapLevel.Level2:
                        resistanceDuration = 4;
                        break;
                    case TinyLightEnum.MapLevel.Level3:
                        resistanceDuration = 5;
                        break;
                }
                BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.BreakDownResistance, resistanceDuration));
                break;
            case TinyLightEnum.StatusType.SB_SecretFeather:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_FeatherOff));
                break;
            case TinyLightEnum.StatusType.Mushroom:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_SporeClear));
                break;
            case TinyLightEnum.StatusType.LostChapter_InCharge:
                // The charge resolves by whether the monster is broken when this status leaves.
                // Example with final attack 100 and rate 1.2: if broken, the monster takes 120 and
                // loses its LostChapter_Read buffs; otherwise the player takes 180. If BreakDown
                // ends in the same RoundRefresh and sits earlier in the list, it is already gone
                // when this check runs.
                if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.BreakDown))
                {
                    Damage dmg_0 = new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag, false, 1f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_LCChargeInterrupt));
                    BattleRoomFunction.monsterHolder.ReceiveDamage(dmg_0);
                    if (BattleRoomFunction.monsterHolder.BuffMng.TryRemoveAllBuffByTag(TinyLightEnum.BuffDebuffTag.LostChapter_Read))
                    {
                        BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.LC_BuffClear));
                    }
                }
                else
                {
                    Damage dmg_0 = new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag, false, 1.5f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_LCChargeOk));
                    PlayerInfoHolder.gamingPlayer.ReceiveDamage(dmg_0);
                }

                break;
            case TinyLightEnum.StatusType.NWS_Weakness:
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.NWS_WeaknessOff), BattleRoomFunction.monsterHolder.CurrentMonster.GetMonsterName()));
                break;
            case TinyLightEnum.StatusType.SS_LightCage:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_SSCageOff));
                break;
            case TinyLightEnum.StatusType.SS_DirtyRise:
                if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.BreakDown))
                {
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_IRInterrupt));
                    // Same precondition as on add: SS_CagedLight must be on the monster. The whole
                    // amount is read, set to 0, and paid out as one roll per started unit.
                    float cagedLight = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SS_CagedLight).FloatParameter;
                    BattleRoomFunction.monsterHolder.StatusMng.GetStatus(TinyLightEnum.StatusType.SS_CagedLight).SetFloatParameter(0);
                    int skillStoneIndex = 0;
                    // The roll count is rounded up, so 2.3 gives 3 rolls. Each roll picks a skill
                    // stone index from 0 up to but not including the list count. It charges that
                    // stone by 2, or gives the player 1 light value when the stone is already
                    // full.
                    for (int i = 0; i < Mathf.CeilToInt(cagedLight); i++)
                    {
                        skillStoneIndex = UnityEngine.Random.Range(0, PlayerInfoHolder.skillStoneManager.SkillStoneList.Count);
                        if (PlayerInfoHolder.skillStoneManager.SkillStoneList[skillStoneIndex].CurrChargeLevel != PlayerInfoHolder.skillStoneManager.SkillStoneList[skillStoneIndex].MaxChargeLevel)
                        {
                            PlayerInfoHolder.skillStoneManager.ChargeSkillStone(skillStoneIndex, 2, true);
                        }
                        else
                        {
                            PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue + 1);
                        }
                    }
                }
                else
                {
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_IRFinish));
                }
                break;
            case TinyLightEnum.StatusType.SE_Engraver:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_EngraverEnd));
                break;
            case TinyLightEnum.StatusType.MB_InCharge:
                // A pending bad-switch flag cancels the whole payoff and is cleared here, so the
                // next charge starts unflagged.
                if (MagicBook.isBadSwitch)
                {

                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_MBChargeInterrupt));
                    MagicBook.isBadSwitch = false;
                }
                else
                {
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_MBChargeOk));
                    // The payoff follows the spell form current at removal. α hits the player for
                    // 3.5 times the monster's final attack times its damage-up rate, β shields the
                    // monster for 30% of its final max HP, and γ doubles the read buffs.
                    switch (MagicBook.CurrSpellForm())
                    {
                        case TinyLightEnum.StatusType.MB_Alfa:
                            Damage dmgShow = new Damage(TinyLightEnum.DamageSource.Monster, TinyLightEnum.DamageType.Mag, false, 3.5f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
                            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_MBCharge1));
                            PlayerInfoHolder.gamingPlayer.ReceiveDamage(dmgShow);
                            break;
                        case TinyLightEnum.StatusType.MB_Beta:
                            BattleRoomFunction.monsterHolder.ShieldMng.AddShield(0.3f * BattleRoomFunction.monsterHolder.GetFinalMaxHp(), 99, TinyLightEnum.ShieldTag.MB);
                            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_MBCharge2));
                            break;
                        case TinyLightEnum.StatusType.MB_Gama:
                            List<List<Buff>> allBuff = new List<List<Buff>>();
                            allBuff.Add(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(TinyLightEnum.BuffDebuffTag.MB_Read_Alfa));
                            allBuff.Add(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(TinyLightEnum.BuffDebuffTag.MB_Read_Beta));
                            allBuff.Add(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(TinyLightEnum.BuffDebuffTag.MB_Read_Gama));
                            // Each Value of the buffs returned for the three MB_Read tags is
                            // doubled, for example 0.2 becomes 0.4. If none of them is present,
                            // MagicBook.FuncSkill2 runs instead.
                            if (allBuff[0].Count + allBuff[1].Count + allBuff[2].Count != 0)
                            {
                                foreach (List<Buff> li in allBuff)
                                {
                                    foreach (Buff buff in li)
                                    {
                                        buff.Value *= 2;
                                    }
                                }
                                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_MBCharge3));
                            }
                            else
                            {
                                MagicBook.FuncSkill2();
                            }
                            break;
                        case TinyLightEnum.StatusType.MB_Debug:
                            Debug.Log("Magic Book Status Error");
                            break;

                    }
                }

                break;
        }
    }

    /// <summary>
    /// 列印該狀態之參數資訊以便顯示格式化之Status名稱及參數量
    /// </summary>
    /// <returns></returns>
    public string PrintParameter()
    {
        string res = "";
        // Formats the value for {0} in the description. AtkWillPlus stores a fraction, so 0.125
        // prints 12.5%. SE_Skillstone is divided by 1000 first, so 250 prints 25.0%. The stack
        // types print IntParameter, SS_CagedLight and SE_Engraver print the float with one
        // decimal, and other types print an empty string.
        switch (statusType)
        {
            case TinyLightEnum.StatusType.AtkWillPlus:
                res = $"{(floatParameter * 100).ToString("F1")}%";
                break;
            case TinyLightEnum.StatusType.SE_Skillstone:
                res = $"{(floatParameter / 1000 * 100).ToString("F1")}%";
                break;
            case TinyLightEnum.StatusType.ShadowBackCount:
            case TinyLightEnum.StatusType.Mushroom:
            case TinyLightEnum.StatusType.Knight_MustCrit:
            case TinyLightEnum.StatusType.Knight_LightBlade:
            case TinyLightEnum.StatusType.Mage_MLMark:
                res = IntParameter.ToString();
                break;
            case TinyLightEnum.StatusType.SS_CagedLight:
            case TinyLightEnum.StatusType.SE_Engraver:
                res = FloatParameter.ToString("F1");
                break;

        }
        return res;
    }
    public string PrintDuration()
    {
        // Remaining rounds, meaning end round minus current round minus 1: end round 6 in round 4
        // prints 1. Untimed statuses print an empty string.
        if (duration == -1) return "";
        else return (StatusEndRoundNum - BattleRoomFunction.roundCounter.GetRoundNum() - 1).ToString();
    }

}
