/// <summary>
/// Groups the game's named constant sets as enums nested in one class, so callers write names such
/// as TinyLightEnum.RoomType.Boss. Each enum uses C#'s default int values, counting up from 0 in
/// declaration order, so inserting or reordering a member shifts the number of every later member
/// in that enum. Several lists are kept parallel: ContentLocalKey repeats the names of NewBuffType,
/// NewDebuffType, LightGraceType and StatusType, and the two buff enums differ in only one member.
/// MapController builds canvas names from MapLevel member names and branches on RoomType, so
/// renaming those members changes what it looks up at runtime.
/// </summary>
public class TinyLightEnum
{
    public enum LocalLanguage
    {
        /// <summary>
        /// En is 0, so a LocalLanguage field that is never assigned holds En.
        /// </summary>
        En,
        Ch
    }

    public enum MapLevel
    {
        /// <summary>
        /// MapController turns these names into canvas names with ToString, so Level2 gives
        /// "MapLevel2" and its camera "MapLevel2Camera". It also picks one of three room
        /// dictionaries by this value, so a fourth level needs a new canvas and camera pair and a
        /// new dictionary branch.
        /// </summary>
        Level1,
        Level2,
        Level3
    }

    public enum RoomType
    {
        /// <summary>
        /// Start is 0 and is handled apart in MapController.ClickRoom: clicking it only shows a
        /// message, and a current room of this type never blocks the player from leaving.
        /// </summary>
        Start,
        Spring,
        Special,
        /// <summary>
        /// NormalBattle, AdvancedBattle and Boss share one branch in ClickRoom, which passes the
        /// type on to the BattleRoom object; Spring and Special each open their own canvas.
        /// </summary>
        NormalBattle,
        AdvancedBattle,
        Boss
    }

    /// <summary>
    /// 角色类型
    /// </summary>
    public enum PlayerStyle
    {
        Knight,
        Mage
    }

    /// <summary>
    /// 战斗时ui上要显示的数字是属于玩家的，还是怪物的，以此确定ui的位置
    /// </summary>
    public enum DrawNumberSide
    {
        PlayerSide,
        MonsterSide
    }

    /// <summary>
    /// 战斗中ui数字类型，决定了字体格式
    /// </summary>
    public enum DamageType
    {
        /// <summary>
        /// True is a valid member name because C# keywords are case-sensitive; it has nothing to do
        /// with the bool literal true.
        /// </summary>
        Phy,
        Mag,
        True
    }

    /// <summary>
    /// 伤害来源
    /// </summary>
    public enum DamageSource
    {
        Player,
        Monster,
        Other
    }

    /// <summary>
    /// 光之恩惠等级
    /// </summary>
    public enum LightGraceLevel
    {
        /// <summary>
        /// NA is 0, so an unset LightGraceLevel reads as NA, and casting one, two or three to int
        /// gives 1, 2 or 3 directly.
        /// </summary>
        NA,
        one,
        two,
        three,
    }

    /// <summary>
    /// 光之恩惠类型
    /// </summary>
    public enum LightGraceType
    {
        /// <summary>
        /// Each member has a same-named key and a key with a _Des suffix in ContentLocalKey, both
        /// in this order, so add or rename members in all three places together.
        /// </summary>
        BattleStartHeal,
        HealEffectUp,
        HealAndCharge,
        MoreThan60,
        DefenceAllDmg,
        BKHealCharge,
        CRCDUp,
        DealDmgUp,
        SkillShadowCut,
        SkillHeal,
        ChargeEffectUp,
        NoShieldBuff,
        ShadowCutEffectUp,
        ShadowLevelDown,
        LVRoundRestoreUp,
        ShaValRestoreDown,
        BKDebuffDelay,
        NoShadowLevel1,

    }

    /// <summary>
    /// 状态品种——但这仅仅用作状态类里显示状态的icon和localKey来用
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// Each member has a matching key with a _Des suffix in ContentLocalKey, in the same order,
        /// so a new status also needs a description key there.
        /// </summary>
        AtkWillPlus,
        ShadowBackCount,
        ShadowBack,
        BreakDown,
        BreakDownResistance,
        SB_SecretFeather,
        Mushroom,
        LostChapter_InCharge,
        NWS_Shield,
        NWS_Weakness,
        SS_CagedLight,
        SS_LightCage,
        SS_DirtyRise,
        SE_Skillstone,
        SE_Engraver,
        MB_Alfa,
        MB_Beta,
        MB_Gama,
        MB_InCharge,
        MB_Debug,
        Knight_MustCrit,
        Knight_InDefence,
        Knight_LightBlade,
        Mage_MLMark,
    }

    /// <summary>
    /// 怪物类型
    /// </summary>
    public enum MonsterType
    {
        /// <summary>
        /// Each member has a separate enum of the same name below, which lists the monsters of that
        /// tier. TinyLightEnum.NormalMonster is that type, while MonsterType.NormalMonster is only
        /// a value of this enum.
        /// </summary>
        NormalMonster,
        EliteMonster,
        BossMonster
    }

    /// <summary>
    /// 普通怪物种类
    /// </summary>
    public enum NormalMonster
    {
        Spyer,
        StrangeBird,
        Mushroom,
        WhisperFog,
        LostChapter
    }

    /// <summary>
    /// 精英怪物种类
    /// </summary>
    public enum EliteMonster
    {
        NorthWellShield,
        ShadowServer,
        ShadowStoneEngraver
    }

    /// <summary>
    /// 地下室里怪种类
    /// </summary>
    public enum BossMonster
    {
        /// <summary>
        /// The only member, so its value is 0.
        /// </summary>
        MagicBook
    }

    /// <summary>
    /// 护盾标签
    /// </summary>
    public enum ShieldTag
    {
        /// <summary>
        /// None is 0, so an unassigned ShieldTag reads as None.
        /// </summary>
        None,
        Knight_BlessShield,
        NWS,
        MB,
    }

    /// <summary>
    /// debuff类型
    /// </summary>
    public enum BuffDebuffTag
    {
        Spyer_AtkDown,
        Spyer_DmgUp,
        Mush_HealDown,
        WhisFog_LVRestoreDown,
        WhisFog_TakeDMGDown,
        WhisFog_ShaCutResistDown,
        LostChapter_Read,
        NWS_DmgUp,
        SE_LVRestoreDown,
        SE_ShadowCutDown_Plus,
        SE_TakeDMGDown_Plus,
        MB_Read_Alfa,
        MB_Read_Beta,
        MB_Read_Gama,
        Mage_FM,
    }

    /// <summary>
    /// buff种类
    /// </summary>
    public enum NewBuffType
    {
        /// <summary>
        /// The members match NewDebuffType position by position except at index 5, where
        /// TakeDmgDown stands against TakeDmgUp. The same int therefore picks the matching stat in
        /// either enum.
        /// </summary>
        Atk,
        Hp,
        PDef,
        MDef,
        Dmg,
        TakeDmgDown,
        CRate,
        CDmg,

        /// <summary>
        /// Blank lines do not break the numbering: Heal is 8 and ShadowCutResist is 14.
        /// </summary>
        Heal,
        LightValueRestore,
        LightValueConsume,
        ShadowCut,
        SkillCharge,
        ShadowValueRestore,
        ShadowCutResist
    }

    /// <summary>
    /// debuff种类
    /// </summary>
    public enum NewDebuffType
    {
        /// <summary>
        /// Mirrors NewBuffType member for member, so change the two together.
        /// </summary>
        Atk,
        Hp,
        PDef,
        MDef,
        Dmg,
        TakeDmgUp,
        CRate,
        CDmg,

        Heal,
        LightValueRestore,
        LightValueConsume,
        ShadowCut,
        SkillCharge,
        ShadowValueRestore,
        ShadowCutResist
    }

    /// <summary>
    /// 骑士技能石
    /// </summary>
    public enum KnightSkillStone
    {
        DeterminedSlash,
        BlessShield,
        LightBlade
    }

    /// <summary>
    /// 法师技能石
    /// </summary>
    public enum MageSkillStone
    {
        MagicOrb,
        MarkActivation,
        FullMoon
    }

    /// <summary>
    /// 特殊房间类型
    /// </summary>
    public enum SpecialBattleType
    {
        /// <summary>
        /// Three members, matching in count the keys SpecialBattleDes1 to SpecialBattleDes3 in
        /// ContentLocalKey.
        /// </summary>
        LVChargeUP,
        CRandCDUP,
        ShadowCutUP
    }

    /// <summary>
    /// 游戏开始场景的载入方式
    /// </summary>
    public enum StartSceneLoadMode
    {
        /// <summary>
        /// Default is 0, so an unset mode is Default.
        /// </summary>
        Default,
        CaveOut
    }

    /// <summary>
    /// 地图链接线的类型
    /// </summary>
    public enum LinkLineType
    {
        Normal,
        RandomForward,
        RandomBack
    }

    /// <summary>
    /// 战斗场景UI的文本Key
    /// </summary>
    public enum UILocalKey//注：有更改，别忘了更新csv
    {
        /// <summary>
        /// Keys are grouped by screen prefix. The blank lines are only visual and the numbering
        /// runs on through them, so inserting a key in the middle renumbers every later key.
        /// </summary>
        GameStart_GameStart,
        GameStart_Settings,
        GameStart_Exit,
        GameStart_PhyLable,
        GameStart_MagLable,
        GameStart_Confirm,
        GameStart_Return,
        Start_MyNameIs,

        Tut1_Movement,
        Tut1_CamRotation,
        Tut1_Fov,

        Tut2_Des1,
        Tut2_Des2,
        Tut2_Des3,

        Msg_Confirm,
        Cfm_Confirm,
        Cfm_Cancel,

        Settings_Title,
        Settings_Language,
        Settings_Confirm,

        MapMenu_Settings,
        MapMenu_Tutorial,
        MapMenu_PlayerDetails,
        MapMenu_LightGrace,
        MapMenu_GiveUp,
        MapMenu_Title,

        PDetail_Title,
        PDetail_PBSTitle,
        PDetail_PBSText,
        PDetail_CCTitle,
        PDetail_CCText,

        LGDetail_Title,

        BR_NextRound,
        BR_SkillCD,
        BR_LV2Hint,
        BR_LV3Hint,
        BR_ShadowLevel,

        PInfoPanel_Left,
        MInfoPanel_MSTitle,
        MInfoPanel_MSLeft,
        MInfoPanel_MATitle,

        BR_Win_WinText,
        BR_Win_Exp,
        BR_Win_Fragment,
        BR_Win_LVReturn,

        BR_Lose_LoseText,

        SprSpe_LeaveNow,
        Spe_MiniSpring1,
        Spe_MiniSpring2,
        Spr_O1M1,
        Spr_O2M1,
        Spr_O3M1_1,
        Spr_O3M1_2,
        Spr_O3M1_3
    }//注：有更改，记得更新csv（导出）

    //注：有更改，记得更新csv（导出）
    public enum CombatLocalKey
    {
        /// <summary>
        /// Each monster's entries follow one pattern: a _Name key, then a Name and Des pair for
        /// each move, then its Tell and Status_ messages.
        /// </summary>
        Console_Start,
        Console_Round,
        RestoreLightValue1,
        RestoreLightValue2,
        Status_LightCage_Prison,
        Status_BK_DoNothing,
        Status_BK_NoSV,
        Shield_Resist1,
        Shield_Resist2,
        Use,
        ShadowLevel_De,
        ShadowLevel_Up,
        LightValue_NotEnough,
        LightValue_Return,
        Heal_No,
        Heal_Over,
        Charge_Max,
        Charge_Up,
        Tide_Ready,
        Tide_Trigger,
        Tide_Invalid,
        BK_Enter,
        BK_Off,
        Spy_Name,
        Spy_Atk1Name,
        Spy_Atk1Des,
        Spy_Atk2Name,
        Spy_Atk2Des,
        Spy_Fun1Name,
        Spy_Fun1Des,
        SB_Name,
        SB_Atk1Name,
        SB_Atk1Des,
        SB_Fun1Name,
        SB_Fun1Des,
        SB_Fun2Name,
        SB_Fun2Des,
        SB_Steal0,
        SB_Steal1,
        SB_Steal2,
        SB_Steal3,
        Status_FeatherAdd,
        Status_FeatherOff,
        WF_Name,
        WF_Atk1Name,
        WF_Atk1Des,
        WF_Fun1Name,
        WF_Fun1Des,
        WF_Fun2Name,
        WF_Fun2Des,
        WF_Fun3Name,
        WF_Fun3Des,
        M_Name,
        M_Atk1Name,
        M_Atk1Des,
        M_Fun1Name,
        M_Fun1Des,
        M_Fun2Name,
        M_Fun2Des,
        M_Fun3Name,
        M_Fun3Des,
        M_Tell1,
        M_Tell2,
        M_Tell3,
        Status_SporeGrow,
        Status_SporeClear,
        LC_Name,
        LC_Atk1Name,
        LC_Atk1Des,
        LC_Atk2Name,
        LC_Atk2Des,
        LC_Fun1Name,
        LC_Fun1Des,
        LC_InCharge,
        LC_Combo,
        LC_Fun1Tell0,
        LC_Fun1Tell1,
        LC_Fun1Tell2,
        Status_LCChargeOn,
        Status_LCChargeInterrupt,
        Status_LCChargeOk,
        LC_BuffClear,
        NWS_Name,
        NWS_Atk1Name,
        NWS_Atk1Des,
        NWS_Atk2Name,
        NWS_Atk2Des,
        NWS_Fun1Name,
        NWS_Fun1Des,
        NWS_Fun2Name,
        NWS_Fun2Des,
        NWS_Atk2Tell,
        NWS_Fun2Tell1,
        NWS_Fun2Tell2,
        NWS_Fun2Tell3,
        NWS_Fun2Tell4,
        NWS_BKResis,
        NWS_ShieldOn,
        NWS_ShieldOff,
        NWS_ShieldOff1,
        NWS_WeaknessOff,
        SS_Name,
        SS_Atk1Name,
        SS_Atk1Des,
        SS_Atk2Name,
        SS_Atk2Des,
        SS_Fun1Name,
        SS_Fun1Des,
        SS_Fun2Name,
        SS_Fun2Des,
        SS_Assi,
        Status_IRAdd,
        Status_IRInterrupt,
        Status_IRFinish,
        Status_SSCageOn,
        Status_SSCageAdd,
        Status_SSCageOff,
        SE_Name,
        SE_Atk1Name,
        SE_Atk1Des,
        SE_Atk2Name,
        SE_Atk2Des,
        SE_Fun1Name,
        SE_Fun1Des,
        SE_Fun2Name,
        SE_Fun2Des,
        SE_Pas1Name,
        SE_Pas1Des,
        SE_Pas2Name,
        SE_Pas2Des,
        SE_Use,
        SE_Use1,
        SE_EnUse,
        SE_Charge,
        Status_StoneAdd,
        Status_EngraverAdd,
        Status_EngraverEnd,
        MB_Name,
        MB_Pas1Name,
        MB_Pas1Des,
        MB_Atk1Name,
        MB_Atk1Des,
        MB_Atk2Name,
        MB_Atk2Des,
        MB_Fun1Name,
        MB_Fun1Des,
        MB_Fun2Name,
        MB_Fun2Des,
        MB_Atk1Tell,
        MB_Atk1Tell1,
        MB_Atk1Tell2,
        MB_Atk1Tell3,
        MB_Fun1Tell,
        MB_Fun2Tell,
        MB_Fun2Tell1,
        MB_Fun2Tell2,
        MB_Switch,
        MB_BadSwitch,
        MB_Delay,
        MB_Starlight_SV,
        MB_Starlight_Off,
        Status_MBChargeOn,
        Status_MBChargeInterrupt,
        Status_MBChargeOk,
        Status_MBCharge1,
        Status_MBCharge2,
        Status_MBCharge3,
        Status_MBInCharge,

        /// <summary>
        /// The player class keys come last, so adding monster keys above them shifts these values.
        /// </summary>
        Knight_DSName,
        Knight_DSDes,
        Knight_DSMustCrit,
        Knight_BSName,
        Knight_BSDes,
        Knight_GuardEnter,
        Knight_GuardOff,
        Knight_LBName,
        Knight_LBDes,
        Knight_LBOn,
        Knight_LBOff,
        Knight_BlessShieldOn,
        Knight_GuardTrigger,

        Mage_MOName,
        Mage_MODes,
        Mage_MAName,
        Mage_MADes,
        Mage_FMName,
        Mage_FMDes,
        Mage_FMLightValue
    }//注：有更改，记得更新csv（导出）

    //注：有更改，记得更新csv（导出）
    public enum ContentLocalKey
    {
        QuitGameDoubleCheck,

        Start_InvalidName,
        Start_DontHaveLantern,
        Start_ConfirmEnterCave,

        /// <summary>
        /// MapController.ClickRoom reads the Map_ keys. Map_Start text is passed to string.Format
        /// with "\n" as its only argument, so {0} in that text becomes a line break.
        /// </summary>
        Map_Start,
        Map_Current,
        Map_Completed,
        Map_CannotGo,
        Map_Quit,
        Map_CompletedAndGo,
        Map_GoAtherComplete,
        Map_BackRoomAsk,
        Map_BackRoomNotEnough,

        LoseText,

        LightGrace_Upgrade,
        LightGrace_MaxLevel,

        SpecialBattleWin,
        SpecialRoomTitle,
        SpecialBattleDes1,
        SpecialBattleDes2,
        SpecialBattleDes3,

        SpringFree,
        SpringCost,
        SpringNotEnough,

        BoxName,
        BoxDescription,
        MiniSpringName,
        MiniSpringDescription,
        WeaponName,
        WeaponDescription,

        BoxExtraGift,
        BoxNormalGift,
        BoxNotEnough,
        BoxNoResponse,
        BoxRefresh_1,
        BoxRefresh_2,
        BoxFinish,
        BoxQuit,

        SpringRoomTitle1,
        SpringRoomTitle2,
        SpringRoomNotEnough,
        SpringRoomPowerGone,


        LightGrace_Lv,
        LightGrace_Exist,
        LightGracePick,
        LightGracePick_Special1,
        LightGracePick_Special2,

        BuffList_Up,
        DebuffList_Down,

        /// <summary>
        /// These stat keys cover NewBuffType and NewDebuffType together. Both TakeDmgDown and
        /// TakeDmgUp appear, so this block has one more member than either enum.
        /// </summary>
        Atk,
        Hp,
        PDef,
        MDef,
        Dmg,
        TakeDmgDown,
        TakeDmgUp,
        CRate,
        CDmg,

        Heal,
        LightValueRestore,
        LightValueConsume,
        ShadowCut,
        SkillCharge,
        ShadowValueRestore,
        ShadowCutResist,

        /// <summary>
        /// Same names and order as LightGraceType.
        /// </summary>
        BattleStartHeal,
        HealEffectUp,
        HealAndCharge,
        MoreThan60,
        DefenceAllDmg,
        BKHealCharge,
        CRCDUp,
        DealDmgUp,
        SkillShadowCut,
        SkillHeal,
        ChargeEffectUp,
        NoShieldBuff,
        ShadowCutEffectUp,
        ShadowLevelDown,
        LVRoundRestoreUp,
        ShaValRestoreDown,
        BKDebuffDelay,
        NoShadowLevel1,

        /// <summary>
        /// Description keys, again in LightGraceType order.
        /// </summary>
        BattleStartHeal_Des,
        HealEffectUp_Des,
        HealAndCharge_Des,
        MoreThan60_Des,
        DefenceAllDmg_Des,
        BKHealCharge_Des,
        CRCDUp_Des,
        DealDmgUp_Des,
        SkillShadowCut_Des,
        SkillHeal_Des,
        ChargeEffectUp_Des,
        NoShieldBuff_Des,
        ShadowCutEffectUp_Des,
        ShadowLevelDown_Des,
        LVRoundRestoreUp_Des,
        ShaValRestoreDown_Des,
        BKDebuffDelay_Des,
        NoShadowLevel1_Des,

        /// <summary>
        /// Descriptions for the StatusType members, in that enum's order.
        /// </summary>
        AtkWillPlus_Des,
        ShadowBackCount_Des,
        ShadowBack_Des,
        BreakDown_Des,
        BreakDownResistance_Des,
        SB_SecretFeather_Des,
        Mushroom_Des,
        LostChapter_InCharge_Des,
        NWS_Shield_Des,
        NWS_Weakness_Des,
        SS_CagedLight_Des,
        SS_LightCage_Des,
        SS_DirtyRise_Des,
        SE_Skillstone_Des,
        SE_Engraver_Des,
        MB_Alfa_Des,
        MB_Beta_Des,
        MB_Gama_Des,
        MB_InCharge_Des,
        MB_Debug_Des,

        Knight_MustCrit_Des,
        Knight_InDefence_Des,
        Knight_LightBlade_Des,

        Mage_MLMark_Des,

        ThankYou
    }//注：有更改，记得更新csv（导出）

    /// <summary>
    /// 确认消息框按钮事件
    /// </summary>
    public enum ConfirmButtonEvents
    {
        /// <summary>
        /// MapController shows the back-room confirm box with EnterBackRoom, after it stores the
        /// target room through SetBackRoomParameters.
        /// </summary>
        ExitMap,
        QuitSpecialRoom,
        QuitSpringRoom,
        EnterCave,
        EnterBackRoom,
        QuitGame
    }

    /// <summary>
    /// 提示消息框按钮事件
    /// </summary>
    public enum MessageButtonEvents
    {
        /// <summary>
        /// Every message box that MapController opens uses Default.
        /// </summary>
        Default,
        BackToMap,
        RefreshBox,
        FinishBox,
        ExitMap
    }

    /// <summary>
    /// 决定了ui怎么显示物品的详情
    /// </summary>
    public enum ItemInFog
    {
        Weapon,
        MiniSpring,
        Box,
        Scene
    }
}
