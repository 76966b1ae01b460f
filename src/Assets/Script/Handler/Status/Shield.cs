/*
 * Models a shield with a remaining amount, a duration and an end round fixed at creation from the
 * battle's round counter. Its tag routes four hooks (on add, on break, on hit before damage, and
 * on removal) to effects for the knight's bless shield and two other tagged shields, which log to
 * the battle console. Shields built with the two-argument constructor keep the enum's default
 * value as their tag.
 */
using UnityEngine;

/// <summary>
/// 护盾类型
/// </summary>
public class Shield
{
    private int shieldValue;
    private int duration;
    private int shieldEndRoundNum;
    private TinyLightEnum.ShieldTag tag;

    /// <summary>
    /// 护盾剩余量
    /// </summary>
    public int ShieldValue
    {
        get => this.shieldValue;
        set => this.shieldValue = value;
    }
    /// <summary>
    /// 护盾持续时间
    /// </summary>
    public int Duration
    {
        get => this.duration;
    }
    /// <summary>
    /// 护盾消失时的回合数
    /// </summary>
    public int ShieldEndRoundNum
    {
        get => this.shieldEndRoundNum;
    }
    /// <summary>
    /// 护盾标签，用于集中调用各种效果
    /// </summary>
    public TinyLightEnum.ShieldTag Tag { get => tag;}


    /// <summary>
    /// Rounds the amount up, so 12.2 becomes 13, and sets the end round to the current round plus
    /// the duration: a 2-round shield made in round 5 ends in round 7.
    /// </summary>
    public Shield(float shieldValue, int shieldDuration) 
    {
        this.shieldValue = Mathf.CeilToInt(shieldValue);
        this.duration = shieldDuration;
        this.shieldEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum();
    }
    public Shield(float shieldValue, int shieldDuration, TinyLightEnum.ShieldTag shieldTag)
    {
        this.shieldValue = Mathf.CeilToInt(shieldValue);
        this.duration = shieldDuration;
        this.shieldEndRoundNum = this.duration + BattleRoomFunction.roundCounter.GetRoundNum();
        this.tag = shieldTag;
    }
    /// <summary>
    /// 添加护盾时效果
    /// </summary>
    public void OnAddBehaviour()
    {
        switch (this.Tag)
        {
            case TinyLightEnum.ShieldTag.Knight_BlessShield:
                // Bless shield effects apply only when the player's style is Knight. Adding the
                // shield marks the player with Knight_InDefence, which the hit and remove hooks
                // take off again.
                if (PlayerInfoHolder.playerInfo.Style == TinyLightEnum.PlayerStyle.Knight) 
                {
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(
                        TinyLightEnum.CombatLocalKey.Knight_BlessShieldOn),PlayerInfoHolder.playerInfo.PlayerName));
                    PlayerInfoHolder.gamingPlayer.StatusMng.AddStatus(new Status(
                        TinyLightEnum.StatusType.Knight_InDefence));
                }
                break;
            case TinyLightEnum.ShieldTag.NWS:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(
                    TinyLightEnum.CombatLocalKey.NWS_ShieldOn));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 破防效果
    /// </summary>
    public void OnBreakBehaviour()
    {
        switch (this.Tag)
        {
            case TinyLightEnum.ShieldTag.NWS:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(
                    TinyLightEnum.CombatLocalKey.NWS_ShieldOff));
                // The weakening follows only if the monster still had its NWS_Shield status. It
                // then gains NWS_Weakness with 2 passed along, loses its NWS_DmgUp buffs and gets
                // attack, physical and magic defence debuffs of 0.5 with duration 2; the follow-up
                // log line is written only in this case.
                if (BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag(TinyLightEnum.StatusType.NWS_Shield))
                {
                    BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(
                        TinyLightEnum.StatusType.NWS_Weakness, 2));
                    BattleRoomFunction.monsterHolder.BuffMng.TryRemoveAllBuffByTag(
                        TinyLightEnum.BuffDebuffTag.NWS_DmgUp);
                    BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(TinyLightEnum.NewDebuffType.Atk, 0.5f, 2);
                    BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(
                        TinyLightEnum.NewDebuffType.PDef, 0.5f, 2);
                    BattleRoomFunction.monsterHolder.BuffMng.AddDebuff(
                        TinyLightEnum.NewDebuffType.MDef, 0.5f, 2);
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(
                        TinyLightEnum.CombatLocalKey.NWS_ShieldOff1));
                }
                break;
            case TinyLightEnum.ShieldTag.MB:
                BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(
                    TinyLightEnum.CombatLocalKey.MB_Starlight_Off));
                break;
        }
    }
    /// <summary>
    /// 受击时效果，在受伤之前调用
    /// </summary>
    public void OnHitBehaviour()
    {
        switch (this.Tag)
        {
            case TinyLightEnum.ShieldTag.Knight_BlessShield:
                if (PlayerInfoHolder.playerInfo.Style != TinyLightEnum.PlayerStyle.Knight)
                {
                    break;
                }
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(
                    TinyLightEnum.CombatLocalKey.Knight_GuardTrigger),PlayerInfoHolder.playerInfo.PlayerName));
                //CS战录
                SkillStone slash = PlayerInfoHolder.skillStoneManager.GetSkillStoneByTag(TinyLightEnum.KnightSkillStone.DeterminedSlash);
                // The cast assumes the stone found under the BlessShield tag is a
                // Knight_BlessShield. If either stone is missing, the slash charge is left alone.
                Knight_BlessShield blessShield = 
                    (Knight_BlessShield)PlayerInfoHolder.skillStoneManager.GetSkillStoneByTag(TinyLightEnum.KnightSkillStone.BlessShield);
                if(slash != null && blessShield != null)
                {
                    // Adds the charge the bless shield last gained, clamped to the maximum:
                    // current 2 plus 2 with a maximum of 3 gives 3.
                    slash.CurrChargeLevel = 
                        slash.CurrChargeLevel + blessShield.lastChargelevelUp >= slash.MaxChargeLevel ?
                        slash.MaxChargeLevel :
                        slash.CurrChargeLevel + blessShield.lastChargelevelUp;
                    // Observers receive the slash stone's index so they can pick up the new charge
                    // level.
                    PlayerInfoHolder.skillStoneManager.ChargeLevelSubject.NotifyAllObservers(
                        PlayerInfoHolder.skillStoneManager.GetSkillStoneIndexByTag(
                            TinyLightEnum.KnightSkillStone.DeterminedSlash));
                }
                //专精victim
                if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.Knight_MustCrit))
                {
                    // Knight_MustCrit stacks: each triggering hit raises its integer parameter by
                    // 1, starting at 1 when the status is new.
                    PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Knight_MustCrit).
                        SetIntParameter(PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Knight_MustCrit).IntParameter + 1);
                }
                else
                {
                    PlayerInfoHolder.gamingPlayer.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.Knight_MustCrit));
                    PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(TinyLightEnum.StatusType.Knight_MustCrit).SetIntParameter(1);
                }
                //光之剑CD-1
                SkillStone lightBlade = PlayerInfoHolder.skillStoneManager.GetSkillStoneByTag(TinyLightEnum.KnightSkillStone.LightBlade);
                if (lightBlade != null)
                {
                    // Lowers the light blade's cooldown by one, never below 0, then tells cooldown
                    // observers the stone's index.
                    lightBlade.CurrCoolDown = lightBlade.CurrCoolDown - 1 <= 0 ? 0 : lightBlade.CurrCoolDown - 1;
                    PlayerInfoHolder.skillStoneManager.SkillCDSubject.NotifyAllObservers(
                        PlayerInfoHolder.skillStoneManager.GetSkillStoneIndexByTag(
                            TinyLightEnum.KnightSkillStone.LightBlade));
                }
                //移除状态
                PlayerInfoHolder.gamingPlayer.StatusMng.TryRemoveStatusByTag(TinyLightEnum.StatusType.Knight_InDefence);
                break;
        }
    }
    /// <summary>
    /// 移除护盾的效果
    /// </summary>
    public void OnRemoveBehaviour()
    {
        switch (this.Tag)
        {
            case TinyLightEnum.ShieldTag.Knight_BlessShield:
                if (PlayerInfoHolder.playerInfo.Style != TinyLightEnum.PlayerStyle.Knight) 
                {
                    break;
                }
                // Whatever amount the shield still holds at removal is healed back to the knight;
                // a shield emptied by damage heals nothing.
                if (this.shieldValue != 0)
                {
                    PlayerInfoHolder.gamingPlayer.Heal(this.shieldValue);
                }
                // Also clears Knight_InDefence here, in case no hit removed it earlier.
                PlayerInfoHolder.gamingPlayer.StatusMng.TryRemoveStatusByTag(TinyLightEnum.StatusType.Knight_InDefence);
                break;
        }
    }
}
