/*
 * Holds one run's player state (gold, HP, base combat stats, light value and its level, experience
 * level, current floor and room) and turns it into effective values. The private constructor,
 * reached through GetNewInstance, gives each Subject one observer. It then loads light parameters
 * from DefaultData.xml and the stats for the current in-game level from LevelData.xml, fills HP to
 * the loaded maximum, and only then creates the buff, shield and status managers. The setters push
 * changes to observers and to the floating-number UI. The Get* methods fold buff/debuff sums and
 * light-grace coefficients into the stored base values, and ReceiveDamage, Heal and AddExp route
 * their results through those setters.
 */
using System;
using System.Globalization;
using UnityEngine;
using static TinyLightEnum;
using Quaternion  = UnityEngine.Quaternion;

public class GamingPlayer
{              
    // In-game data
    private int inGameGold;

    // 角色 buff 集合
    private LightGraceManager            lightGraceMng;
    /// <summary>
    /// These three are rebuilt together by CreateNewManagers. Every buff-adjusted getter reads
    /// buffMng, so none of them may run before it exists.
    /// </summary>
    private BuffManager                  buffMng;
    private ShieldManager                shieldMng;
    private StatusManager                statusMng;

    // 角色基础属性
    private int                          maxHp;
    /// <summary>
    /// SetCurrHp stores whatever value it is given; only Heal caps the value at GetMaxHp.
    /// </summary>
    private int                          currHp;
    private int                          atk;
    private int                          pDef;
    private int                          mDef;
    private float                        critRate;
    private float                        critDmg;
    
    // 角色对应等级数学——角色 5 人等级
    private float                        defMaxLightValue;      // 光值上限
    private float                        defInitLightValue;     // 初始光值
    /// <summary>
    /// Not assigned by the constructor, so it stays at the float default 0 until SetCurrLightValue
    /// is first called.
    /// </summary>
    private float                        currLightValue;        // 光值
    private float                        defLVConsume;          // 光值消耗
    private float                        defLVRestore;          // 光值恢复
    private float                        reqLV2;                // LV2 光值需求
    private float                        reqLV3;                // LV3 光值需求
    /// <summary>
    /// Picks which of the level 1/2/3 speed fields the speed getters use, and any other value makes
    /// them return 0. It is never set here, so it stays 0 until assigned through CurrLVLevel.
    /// </summary>
    private int                          currLVLevel;           // 当前光值级别
    // 角色对应等级数学——局内 5 人等级
    private float                        defSkillChargeSpeed1;  // LV1 技能冲能速度
    private float                        defSkillChargeSpeed2;  // LV2 技能冲能速度
    private float                        defSkillChargeSpeed3;  // LV3 技能冲能速度
    private float                        defShadowCutSpeed1;    // LV1 影度削减速度
    private float                        defShadowCutSpeed2;    // LV2 削减速度
    private float                        defShadowCutSpeed3;    // LV3 削减速度
    private float                        defHealSpeed1;         // LV1 回血速度
    private float                        defHealSpeed2;         // LV2 回血速度
    private float                        defHealSpeed3;         // LV3 回血速度
    
    // 战斗间隙
    private bool                         isInPlayerRound;       // 是否在玩家回合（或过渡回合而非怪回合）

    // 局内经验系统
    private int                          inGameLevel;           // 当前等级
    private int                          currentExp;            // 当前经验值
    /// <summary>
    /// Threshold for the current level, read from that level's Exp entry in LevelData.xml. AddExp
    /// subtracts it on each level-up.
    /// </summary>
    private int                          nextLevelExp;          // 升级所需经验

    // 监视层数据
    private Subject                      lightValueSubject;
    private Subject                      mapLevelSubject;
    private Subject                      roomSubject;
    private Subject                      hpSubject;

    private MapLevel                     currMapLevel;           // 玩家当前楼层
    private Room                         currRoom;               // 玩家当前房间

        
    #region Getter Setter


    public int InGameGold                 { get => inGameGold; }
    public LightGraceManager LightGraceMng{ get => lightGraceMng; }
    public BuffManager BuffMng            { get => buffMng; }
    public ShieldManager ShieldMng        { get => shieldMng; }
    public StatusManager StatusMng        { get => statusMng; }
    public int BasicMaxHp                 { get => maxHp; }
    public int CurrHp                     { get => currHp; }
    public int BasicATK                   { get => atk; }
    public int BasicPhyDef                { get => pDef; }
    public int BasicMagDef                { get => mDef; }
    public float BasicCritRate            { get => critRate; }
    public float BasicCritDmg             { get => critDmg; }
    public float CurrLightValue           { get => currLightValue;}
    public int CurrLVLevel                { get => currLVLevel; set => currLVLevel = value; }
    public bool IsInPlayerRound           { get => isInPlayerRound; set => isInPlayerRound = value; }
    public int InGameLevel                { get => inGameLevel; }
    public int CurrentExp                 { get => currentExp; }
    public int NextLevelExp               { get => nextLevelExp; }
    public MapLevel CurrMapLevel          { get => currMapLevel; }
    public Room CurrRoom                  { get => currRoom; }

    #endregion

    #region Initializer

    /// <summary>
    /// Order matters here. LoadLevelData must fill maxHp before currHp copies it, and it reads
    /// PlayerInfoHolder.playerInfo.Style, which must already be set when this runs.
    /// </summary>
    private GamingPlayer()
    {
        inGameGold = 0;
        inGameLevel = 1;

        // Patterns
        lightGraceMng                       = new LightGraceManager();
        lightValueSubject                   = new Subject();
        lightValueSubject.AddObserver(new LightValueObserver());
        mapLevelSubject                     = new Subject();
        mapLevelSubject.AddObserver(new MapLevelObserver());
        roomSubject                         = new Subject();
        roomSubject.AddObserver(new RoomObserver());
        hpSubject                           = new Subject();
        hpSubject.AddObserver(new PlayerHpObserver());

        LoadDefaultData();
        LoadLevelData();
        // Starts at full base HP with no buffs applied, because buffMng does not exist until the
        // next line.
        currHp                              = maxHp;
        CreateNewManagers();
    }

    public static GamingPlayer GetNewInstance()
    {
        return new GamingPlayer();
    }

    /// <summary>
    /// Calling this again drops everything the old buff, shield and status managers held, while
    /// light graces, HP and base stats stay as they are.
    /// </summary>
    public void CreateNewManagers()
    {
        buffMng                             = new BuffManager();
        shieldMng                           = new ShieldManager();
        statusMng                           = new StatusManager();    
    }

    #endregion

    #region Player In-game Data Changer
    /// <summary>
    /// The cost is applied as given, so a negative cost adds gold. GameObject.Find returns null if
    /// the scene path is absent, and SendMessage would then throw.
    /// </summary>
    public void CostInGameGold(int cost)
    {
        inGameGold -= cost;
        GameObject.Find("MapLevel1/MapPanel/CornerInfoBox").SendMessage("UpdateInGameGold");
    }

    public void AddInGameGold(int add)
    {
        inGameGold += add;
        GameObject.Find("MapLevel1/MapPanel/CornerInfoBox").SendMessage("UpdateInGameGold");
    }

    /* Player method */

    public void RestoreLightValue()
    {
        // The per-call restore is the buff-adjusted base plus a flat LVRoundRestoreUp coefficient.
        // For example, base 10 with a 0.2 restore buff and a grace of 3 gives 10*1.2+3 = 15.
        float restoreLightValue             = GetCurrLVRestore();
        if(lightGraceMng.IsLightGraceExist(LightGraceType.LVRoundRestoreUp)) {
            restoreLightValue               += lightGraceMng.GetLightGrace(LightGraceType.LVRoundRestoreUp).GetCoe1();
        }
        // The overflow branch logs only the wasted amount. At max 100, current 95 and restore 15,
        // it logs 10 and sets the value to 100.
        if(CurrLightValue + restoreLightValue > GetCurrMaxLightValue()) {
            BattleRoomFunction.console.Write(String.Format(
                PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.RestoreLightValue1), 
                (currLightValue + restoreLightValue - GetCurrMaxLightValue())));
            SetCurrLightValue(GetCurrMaxLightValue());
        }
        else {
            SetCurrLightValue(CurrLightValue + restoreLightValue);
            BattleRoomFunction.console.Write(String.Format(
                PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.RestoreLightValue2), 
                restoreLightValue));
        }
        
        // Light Cage runs after the restore and moves 20% of the now-current light into the
        // monster's CagedLight parameter. For example, 100 light puts 20 into the cage and leaves
        // 80. The monster's CagedLight status is read without checks, so it must exist whenever
        // the player has LightCage.
        if(PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(StatusType.SS_LightCage)) {
            float consumeLight              = CurrLightValue * 0.2f;
            float restoreLight              = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(StatusType.SS_CagedLight).FloatParameter;
            BattleRoomFunction.monsterHolder.StatusMng.GetStatus(StatusType.SS_CagedLight).
                SetFloatParameter(consumeLight + restoreLight);
            SetCurrLightValue(CurrLightValue - consumeLight);
            BattleRoomFunction.console.Write(String.Format(
                PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Status_LightCage_Prison),
                consumeLight.ToString("F1")));
        }
    }


    /// <summary>
    /// Damage passes through four stages in a fixed order: reduction by type, status modifiers via
    /// ProcessDMG, shield absorption, and then HP loss. Reordering the stages would change, for
    /// example, whether shields soak damage before or after defence.
    /// </summary>
    public void ReceiveDamage(Damage dmg)
    {
        // 伤害计算
        switch(dmg.DmgType) {
            // Example: 200 physical damage with 100 physical defence (rate 0.75) and no global
            // reduction (rate 1) becomes 150. A DmgType outside these three cases passes through
            // unchanged.
            case DamageType.Phy: dmg.DmgValue   = dmg.DmgValue * GetFinalPdefRate() * GetFinalTakeDMGDownRate(); break;
            case DamageType.Mag: dmg.DmgValue   = dmg.DmgValue * GetFinalMdefRate() * GetFinalTakeDMGDownRate(); break;
            case DamageType.True:dmg.DmgValue   = dmg.DmgValue * GetFinalTakeDMGDownRate(); break;
        }
        // 伤害修正 Status
        statusMng.ProcessDMG(ref dmg);
        // 结算护盾 
        if(shieldMng.GetShieldSum() != 0) {
            // Captured before consumption so that the partial-block message can report the shield
            // total held before this hit.
            int originalShieldValue             = shieldMng.GetShieldSum();
            shieldMng.ConsumeShield(ref dmg); 
            // A leftover of exactly 0 counts as fully blocked, and any other leftover uses the
            // second message.
            if(dmg.DmgValue == 0f) {
                BattleRoomFunction.console.Write(String.Format(
                    PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Shield_Resist1), 
                    PlayerInfoHolder.playerInfo.PlayerName));
            } else {
                BattleRoomFunction.console.Write(String.Format(
                    PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Shield_Resist2), 
                    PlayerInfoHolder.playerInfo.PlayerName, originalShieldValue));
            }
        }
        // 伤害反馈                 
        SetCurrHp(currHp - Mathf.CeilToInt(dmg.DmgValue));
        
        // 受击文本 
        GameObject.FindGameObjectWithTag("NumberDrawer").GetComponent<NumberDrawer>().DrawDamageNumber(DrawNumberSide.PlayerSide, dmg);
    }

    public void SetCurrMapLevel(MapLevel m)
    {
        currMapLevel                                = m;
        // Notified after the assignment so that observers see the new floor.
        mapLevelSubject.NotifyAllObservers();
    }

    public void SetCurrRoom(Room r)
    {
        currRoom                                    = r;
        roomSubject.NotifyAllObservers();
    } 

    /// <summary>
    /// Builds the floating delta text from the old value before overwriting it. For example, 80 to
    /// 65.5 shows -14.5, and an unchanged value shows +0.0. No range limit is applied here;
    /// RestoreLightValue clamps to the maximum itself.
    /// </summary>
    public void SetCurrLightValue(float value)
    {
        string numberShow                           = "";
        if(currLightValue > value) {
            numberShow                              = String.Format("-{0}", (currLightValue - value).ToString("F1"));
        }
        else {
            numberShow                              = String.Format("+{0}", (value - currLightValue).ToString("F1"));
        }
        GameObject.FindGameObjectWithTag("NumberDrawer").GetComponent<NumberDrawer>().DrawLightValueNumber(numberShow);
        currLightValue                              = value;
        lightValueSubject.NotifyAllObservers();
    }

    public void SetCurrHp(int value)
    {
        // 玩家回血
        if(currHp < value) {
            // Only increases draw a number here. Damage numbers are drawn by ReceiveDamage, so a
            // direct decrease through this method shows nothing.
            GameObject.FindGameObjectWithTag("NumberDrawer").GetComponent<NumberDrawer>().DrawHealNumber(DrawNumberSide.PlayerSide, value - currHp);
        }
        currHp                                      = value;
        hpSubject.NotifyAllObservers();
    }
    #endregion

    #region Methods

    public float GetCurrMaxLightValue()
    {
        // Returns the loaded value with no buff adjustment, and GetCurrInitLightValue and the
        // LV2/LV3 requirement getters do the same.
        return defMaxLightValue;
    }

    public float GetCurrInitLightValue()
    {
        return defInitLightValue;
    }

    public float GetCurrLVConsume()
    {
        // Consumption buffs lower the cost and debuffs raise it. Base 10 with a buff of 0.3 and a
        // debuff of 0.1 gives 10*(1-0.3+0.1) = 8.
        return defLVConsume 
        * (1f - buffMng.GetBuffSum(NewBuffType.LightValueConsume) 
                    + buffMng.GetDebuffSum(NewDebuffType.LightValueConsume));
    }

    public float GetCurrLVRestore()
    {
        // Uses the opposite signs to consumption, so the same base 10, buff 0.3 and debuff 0.1
        // give 12.
        return defLVRestore 
        * (1f + buffMng.GetBuffSum(NewBuffType.LightValueRestore) 
                    - buffMng.GetDebuffSum(NewDebuffType.LightValueRestore));
    }

    public float GetCurrReqLV2()
    {
        return reqLV2;
    }

    public float GetCurrReqLV3()
    {
        return reqLV3;
    }

    public float GetCurrSkillChargeSpeed()
    {
        float speed                                     = 0;
        // A light level outside 1-3 leaves speed at 0, so the result is 0 whatever the bonuses.
        // Example: level 2 speed 4 with ChargeEffectUp 0.25 and a SkillCharge buff of 0.1 gives
        // 4*1.35 = 5.4.
        switch(currLVLevel) {
            case 1: speed = defSkillChargeSpeed1; break;
            case 2: speed = defSkillChargeSpeed2; break;
            case 3: speed = defSkillChargeSpeed3; break;
        }
        return speed * (1f + lightGraceMng.TryGetCoe1(LightGraceType.ChargeEffectUp) + buffMng.GetBuffSum(NewBuffType.SkillCharge) - buffMng.GetDebuffSum(NewDebuffType.SkillCharge));
    }

    public float GetCurrShadowCutSpeed()
    {
        float speed                                     = 0;
        switch(currLVLevel) {
            case 1: speed = defShadowCutSpeed1; break;
            case 2: speed = defShadowCutSpeed2; break;
            case 3: speed = defShadowCutSpeed3; break;
        }
        float finalSpeed 
            = speed * (1f + lightGraceMng.TryGetCoe1(LightGraceType.ShadowCutEffectUp) + buffMng.GetBuffSum(NewBuffType.ShadowCut) - buffMng.GetDebuffSum(NewDebuffType.ShadowCut));
        // The monster's ShadowCutResist applies as a second multiplier, and only while a monster
        // is held. A speed of 6 with resist 0.5 becomes 3.
        if(BattleRoomFunction.monsterHolder != null) {
            finalSpeed *= (1f - BattleRoomFunction.monsterHolder.BuffMng.GetBuffSum(NewBuffType.ShadowCutResist) 
                                + BattleRoomFunction.monsterHolder.BuffMng.GetDebuffSum(NewDebuffType.ShadowCutResist));
        }
        return finalSpeed;
    }

    public float GetCurrHealSpeed()
    {
        float speed                                     = 0;
        switch(currLVLevel) {
            case 1: speed = defHealSpeed1; break;
            case 2: speed = defHealSpeed2; break;
            case 3: speed = defHealSpeed3; break;
        }
        return speed * (1f + lightGraceMng.TryGetCoe1(LightGraceType.HealEffectUp) + buffMng.GetBuffSum(NewBuffType.Heal) - buffMng.GetDebuffSum(NewDebuffType.Heal));
    }

    // 获取修正后的最大的血量
    public int GetMaxHp()
    {
        // Rounded up. Base 95 with an Hp buff of 0.1 gives ceil(104.5) = 105.
        return Mathf.CeilToInt(maxHp * (1f + buffMng.GetBuffSum(NewBuffType.Hp) - buffMng.GetDebuffSum(NewDebuffType.Hp)));
    }

    // 物防减伤修正
    public float GetFinalPdefRate()
    {
        float val                                       = pDef * (1f + buffMng.GetBuffSum(NewBuffType.PDef) - buffMng.GetDebuffSum(NewDebuffType.PDef));
        // Diminishing returns around the fixed constant 300. Defence 0 keeps the full damage (1),
        // 100 gives 0.75, 300 gives 0.5 and 900 gives 0.25.
        return 1f - (val/(val+300f));
    }

    // 魔防减伤修正
    public float GetFinalMdefRate()
    {
        float val                                       = mDef * (1f + buffMng.GetBuffSum(NewBuffType.MDef) - buffMng.GetDebuffSum(NewDebuffType.MDef));
        return 1f - (val/(val+300f));
    }

    // 全伤减免修正
    public float GetFinalTakeDMGDownRate()
    {
        // The terms are subtracted or added directly. A grace of 0.1, a TakeDmgDown buff of 0.2
        // and a TakeDmgUp debuff of 0.05 give 1-0.1-0.2+0.05 = 0.75.
        return 1f - LightGraceMng.TryGetCoe1(LightGraceType.DefenceAllDmg) - buffMng.GetBuffSum(NewBuffType.TakeDmgDown) + buffMng.GetDebuffSum(NewDebuffType.TakeDmgUp);
    }

    public float GetPlayerDMGUpRate()
    {
        // An additive multiplier that starts at 1, with conditional graces added on top.
        // MoreThan60 counts HP at or above 60% of the buffed max, so 60 of 100 qualifies and 59
        // does not.
        float dmgUpRate                             = 1f + LightGraceMng.TryGetCoe1(LightGraceType.DealDmgUp) + buffMng.GetBuffSum(NewBuffType.Dmg) - buffMng.GetDebuffSum(NewDebuffType.Dmg);
        // 特殊条件 光值类
        if(CurrHp >= GetMaxHp() * 0.6f && lightGraceMng.IsLightGraceExist(LightGraceType.MoreThan60)) {
            dmgUpRate                                += lightGraceMng.TryGetCoe1(LightGraceType.MoreThan60);
        }
        // The NoShieldBuff and NoShadowLevel1 checks read BattleRoomFunction.monsterHolder without
        // a null test. With either grace active, this method therefore needs a monster present.
        if(lightGraceMng.IsLightGraceExist(LightGraceType.NoShieldBuff)) {
            if(BattleRoomFunction.monsterHolder.ShieldMng.GetShieldSum() == 0 &&
                !BattleRoomFunction.monsterHolder.BuffMng.HasAnyBuff()) {
                dmgUpRate                            += lightGraceMng.TryGetCoe1(LightGraceType.NoShieldBuff);
            }
        }
        if(lightGraceMng.IsLightGraceExist(LightGraceType.NoShadowLevel1) && BattleRoomFunction.monsterHolder.CurrShadowLevel == 1) {
            dmgUpRate                               += lightGraceMng.TryGetCoe1(LightGraceType.NoShadowLevel1);
        }
        return dmgUpRate;
    }

    public int GetFinalAtk()
    {
        // Rounded up the same way as GetMaxHp.
        return Mathf.CeilToInt(atk * (1f + buffMng.GetBuffSum(NewBuffType.Atk) - buffMng.GetDebuffSum(NewDebuffType.Atk)));
    }

    public float GetFinalCriRate()
    {
        // Unlike attack and HP, crit rate and crit damage take their bonuses as flat additions.
        // For example, 0.1 base + 0.05 grace + 0.1 buff = 0.25.
        float finalRate                             = critRate + lightGraceMng.TryGetCoe1(LightGraceType.CRCDUp) + buffMng.GetBuffSum(NewBuffType.CRate) - buffMng.GetDebuffSum(NewDebuffType.CRate);
        // 法师特判
        if(PlayerInfoHolder.playerInfo.Style == PlayerStyle.Mage && Mage_FullMoon.isSource 
            && BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.Mage_MLMark)) {
            Status status                           = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(StatusType.Mage_MLMark);
            finalRate                               += status.IntParameter * 0.05f;
        }
        return finalRate;
    }

    public float GetFinalCriDmg()
    {
        // CRCDUp's second coefficient feeds crit damage here, while its first coefficient feeds
        // crit rate.
        float finalCriDmg                           = critDmg + lightGraceMng.TryGetCoe2(LightGraceType.CRCDUp) + buffMng.GetBuffSum(NewBuffType.CDmg) - buffMng.GetDebuffSum(NewDebuffType.CDmg);
        // 法师特判
        if(PlayerInfoHolder.playerInfo.Style == PlayerStyle.Mage && Mage_FullMoon.isSource
            && BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.Mage_MLMark)) {
            Status status                           = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(StatusType.Mage_MLMark);
            finalCriDmg                             += status.IntParameter * 0.1f;
        }
        return finalCriDmg;
    }
    #endregion

    // 回血
    public void Heal(int healAmount)
    {
        // Clamps to the buffed maximum. At 90 of 100, healing 20 sets 100 and draws +10. A
        // negative amount lowers HP without drawing a number.
        SetCurrHp(currHp + healAmount >= GetMaxHp() ? GetMaxHp() : currHp + healAmount);
    }

    // 添加经验值
    public void AddExp(int exp)
    {
        currentExp += exp;

        // 处理升级
        while (CurrentExp >= nextLevelExp)
        {
            currentExp -= nextLevelExp;
            inGameLevel++;
            // Max HP is sampled before and after the reload so that current HP rises by exactly
            // the growth. For example, 80/100 becomes 100/120 instead of being refilled.
            int origMaxHp = GetMaxHp();
            LoadLevelData();
            int hpIncrease = GetMaxHp() - origMaxHp;
            Heal(hpIncrease); // 恢复相应的生命值
        }
        GameObject.Find("MapLevel1/MapPanel/CornerInfoBox").SendMessage("UpdateExp");
    }


                            
    // 写入局外继承值
    private void LoadDefaultData()
    {
        // Reads only the Knight element under Player, whatever the player's style. A missing file
        // leaves every light and speed field at 0, and unknown elements are ignored.
        // InvariantCulture keeps '.' as the decimal point on any system locale, and a malformed
        // number throws.
        string path = Application.streamingAssetsPath + "/GameData/DefaultData.xml";
        if(System.IO.File.Exists(path)) {
            System.Xml.XmlDocument doc          = new System.Xml.XmlDocument();
            // A null XmlResolver stops the loader from fetching external DTDs or entities.
            doc.XmlResolver                     = null;
            doc.Load(path);
            System.Xml.XmlNode player           = doc.SelectSingleNode("Player");

            foreach(System.Xml.XmlNode type in player.ChildNodes) {
                if(type.Name == "Knight") {
                    foreach(System.Xml.XmlNode data in type) {
                        if(data.Name == "MaxLV") {
                            defMaxLightValue        = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "DefInitLV") {
                            defInitLightValue       = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "DefLVRestore") {
                            defLVRestore            = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "DefLVConsume") {
                            defLVConsume            = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "ReqLV3") {
                            reqLV3                  = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "ReqLV2") {
                            reqLV2                  = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "SkillChargeSpeed1") {
                            defSkillChargeSpeed1    = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "SkillChargeSpeed2") {
                            defSkillChargeSpeed2    = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "SkillChargeSpeed3") {
                            defSkillChargeSpeed3    = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "ShadowCutSpeed1") {
                            defShadowCutSpeed1      = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "ShadowCutSpeed2") {
                            defShadowCutSpeed2      = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "ShadowCutSpeed3") {
                            defShadowCutSpeed3      = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "HealSpeed1") {
                            defHealSpeed1           = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "HealSpeed2") {
                            defHealSpeed2           = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        } else if(data.Name == "HealSpeed3") {
                            defHealSpeed3           = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

        }
    }

    // 加载关卡内参数
    private void LoadLevelData()
    {
        // Walks Player, then the element named after the current style, then Level, then Lv plus
        // inGameLevel, and copies that node's stats. If nothing matches, the fields keep their
        // previous values, which are 0 on the first load.
        string path                             = Application.streamingAssetsPath + "/GameData/LevelData.xml";
        if(System.IO.File.Exists(path)) {
            System.Xml.XmlDocument doc          = new System.Xml.XmlDocument();
            doc.XmlResolver                     = null;
            doc.Load(path);
            System.Xml.XmlNode player           = doc.SelectSingleNode("Player");

            // 每个人读取自己的那部分，其他的跳过
            foreach(System.Xml.XmlNode type in player.ChildNodes) {
                if(type.Name == PlayerInfoHolder.playerInfo.Style.ToString()) {
                    foreach(System.Xml.XmlNode level in type) {
                        // 读取等级
                        if(level.Name == "Level") {
                            // 读取该人物所有等级
                            foreach(System.Xml.XmlNode lvlNode in level) {
                                // 读取当前等级的数据
                                if(lvlNode.Name == "Lv" + inGameLevel.ToString()) {
                                    // 读取属性值
                                    foreach(System.Xml.XmlNode data in lvlNode) {
                                        if(data.Name == "Atk") {
                                            // Integer stats are parsed without a culture and must
                                            // be plain integers; a value such as 12.5 throws
                                            // FormatException.
                                            atk                 = int.Parse(data.InnerText);
                                        } else if(data.Name == "Hp") {
                                            maxHp               = int.Parse(data.InnerText);
                                        } else if(data.Name == "Pdef") {
                                            pDef                = int.Parse(data.InnerText);
                                        } else if(data.Name == "Mdef") {
                                            mDef                = int.Parse(data.InnerText);
                                        } else if(data.Name == "CRate") {
                                            critRate            = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                                        } else if(data.Name == "CDmg") {
                                            critDmg             = float.Parse(data.InnerText, CultureInfo.InvariantCulture);
                                        } else if(data.Name == "Exp") {
                                            nextLevelExp        = int.Parse(data.InnerText);
                                        }
                                    }    
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
