/*
 * Builds and runs the monster side of one battle. GetNewInstance replaces the caller's holder,
 * picks a random monster from the pool for the room type, loads that monster's stats for its level
 * from an XML file, applies creation statuses and sets HP to the loaded value. Battle code then
 * calls the damage, heal, shadow value and attack-chance methods. These combine the monster's base
 * stats with its current shadow level and with the buff, status and shield managers. HP and shadow
 * value changes go through setters that draw a floating number and notify observers.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;

public class MonsterHolder
{
    // Attribute Part
    // required
    private MonsterAbstract currentMonster;
    /// <summary>
    /// Set by GetNewInstance from the room type; it also selects which XML file ReadMonsterData
    /// reads.
    /// </summary>
    private TinyLightEnum.MonsterType currentMonsterType;

    // instantiated at creation
    private string[] normalMonsterPool;
    /// <summary>
    /// Each pool holds the member names of one enum, and CreateNewMonster maps these strings to
    /// monster classes. A name with no matching case leaves currentMonster null.
    /// </summary>
    private string[] eliteMonsterPool;
    private string[] bossMonsterPool;

    // instantiated at creation #END#
    private BuffManager buffMng;
    private ShieldManager shieldMng;
    private StatusManager statusMng;
    /// <summary>
    /// Shadow level counts from 1. Level 1 uses base stats, and a level n of 2 or more reads index
    /// n - 2 of the increase lists and index n - 1 of AtkWillList.
    /// </summary>
    private int currShadowLevel;
    private bool hasShadowBackTriggered;
    private int nextBreakDownRound;

    // optional
    private float currShadowValue;
    /// <summary>
    /// Starts at 0, so the first SetCurrHp call in GetNewInstance draws the full HP as a heal
    /// number.
    /// </summary>
    private int currHp;
    /// <summary>
    /// Each subject gets one observer in the constructor and is notified after every HP or shadow
    /// value change.
    /// </summary>
    private Subject hpSubject;
    private Subject shadowValueSubject;

    public MonsterAbstract CurrentMonster => currentMonster;

    public TinyLightEnum.MonsterType CurrentMonsterType => currentMonsterType;

    public BuffManager BuffMng => buffMng;

    public ShieldManager ShieldMng => shieldMng;

    public StatusManager StatusMng => statusMng;

    public int CurrShadowLevel { get => currShadowLevel; set => currShadowLevel = value; }

    public bool HasShadowBackTriggered { get => hasShadowBackTriggered; set => hasShadowBackTriggered = value; }

    public int NextBreakDownRound { get => nextBreakDownRound; set => nextBreakDownRound = value; }

    public float CurrShadowValue => currShadowValue;

    public int CurrHp => currHp;

    /// <summary>
    /// Private, so holders are made only through GetNewInstance, which also chooses and loads the
    /// monster.
    /// </summary>
    private MonsterHolder()
    {
        buffMng = new BuffManager();
        shieldMng = new ShieldManager();
        statusMng = new StatusManager();

        normalMonsterPool = System.Enum.GetNames(typeof(TinyLightEnum.NormalMonster));
        eliteMonsterPool = System.Enum.GetNames(typeof(TinyLightEnum.EliteMonster));
        bossMonsterPool = System.Enum.GetNames(typeof(TinyLightEnum.BossMonster));

        hasShadowBackTriggered = false;
        nextBreakDownRound = 0;

        hpSubject = new Subject();
        hpSubject.AddObserver(new MonsterHpObserver());

        shadowValueSubject = new Subject();
        shadowValueSubject.AddObserver(new ShadowValueObserver());
    }

    /// <summary>
    /// The new holder is written into the caller's variable first. A static field such as
    /// BattleRoomFunction.monsterHolder passed by ref therefore already points at it when
    /// OnCreateEvent runs.
    /// </summary>
    public static void GetNewInstance(ref MonsterHolder monsterHolder, TinyLightEnum.RoomType roomType)
    {
        monsterHolder = new MonsterHolder();

        string[] chosenPool = null;

        // Only these three room types set a pool; any other leaves chosenPool null, and the
        // indexing below throws a NullReferenceException.
        switch (roomType)
        {
            case TinyLightEnum.RoomType.NormalBattle:
                chosenPool = monsterHolder.normalMonsterPool;
                monsterHolder.currentMonsterType = TinyLightEnum.MonsterType.NormalMonster;
                break;
            case TinyLightEnum.RoomType.AdvancedBattle:
                chosenPool = monsterHolder.eliteMonsterPool;
                monsterHolder.currentMonsterType = TinyLightEnum.MonsterType.EliteMonster;
                break;
            case TinyLightEnum.RoomType.Boss:
                chosenPool = monsterHolder.bossMonsterPool;
                monsterHolder.currentMonsterType = TinyLightEnum.MonsterType.BossMonster;
                break;
        }

        // The int overload of Random.Range excludes its maximum, so any index from 0 to Length - 1
        // can come up. ReadMonsterData needs the created monster's type and level, and SetCurrHp
        // needs the Hp that ReadMonsterData loads.
        monsterHolder.CreateNewMonster(chosenPool[Random.Range(0, chosenPool.Length)]);
        monsterHolder.ReadMonsterData();

        monsterHolder.OnCreateEvent();

        monsterHolder.SetCurrHp(monsterHolder.CurrentMonster.Hp);
        Debug.Log("Count after read: " + monsterHolder.currentMonster.ShadowLevelReqList.Count);
    }

    private void CreateNewMonster(string str)
    {
        switch (str)
        {
            case "Spyer":
                currentMonster = new Spyer();
                break;
            case "StrangeBird":
                currentMonster = new StrangeBird();
                break;
            case "Mushroom":
                currentMonster = new Mushroom();
                break;
            case "WhisperFog":
                currentMonster = new WhisperFog();
                break;
            case "LostChapter":
                currentMonster = new LostChapter();
                break;
            case "NorthWellShield":
                currentMonster = new NorthWellShield();
                break;
            case "ShadowServer":
                currentMonster = new ShadowServer();
                break;
            case "ShadowStoneEngraver":
                currentMonster = new ShadowStoneEngraver();
                break;
            case "MagicBook":
                currentMonster = new MagicBook();
                break;
        }
    }

    /// <summary>
    /// GetType().ToString() gives the full type name, which is compared with plain class names.
    /// Statuses are added through BattleRoomFunction.monsterHolder and not through this instance,
    /// so they reach the new holder only when that field already refers to it.
    /// </summary>
    private void OnCreateEvent()
    {
        switch (currentMonster.GetType().ToString())
        {
            case "ShadowServer":
                BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.SS_CagedLight));
                break;
            case "ShadowStoneEngraver":
                BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.SE_Skillstone));
                break;
            case "MagicBook":
                // Random.Range(0, 3) yields 0, 1 or 2, so each of the three statuses has an equal
                // chance.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.MB_Alfa));
                        break;
                    case 1:
                        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.MB_Beta));
                        break;
                    case 2:
                        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(TinyLightEnum.StatusType.MB_Gama));
                        break;
                }
                break;
        }
    }

    public void DoMonsterBehaviour()
    {
        // While BreakDown is present, the monster skips its turn and only a log line is written.
        if (!BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.BreakDown))
            CurrentMonster.MonsterBehaviour();
        else
            BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_BK_DoNothing), CurrentMonster.GetMonsterName()));
    }

    public void SetCurrHp(int value)
    {
        // A heal number is drawn only when HP rises; a drop draws nothing here, since
        // ReceiveDamage draws its own damage number.
        if (currHp < value)
            GameObject.FindGameObjectWithTag("NumberDrawer").GetComponent<NumberDrawer>()
                .DrawHealNumber(TinyLightEnum.DrawNumberSide.MonsterSide, value - currHp);

        currHp = value;
        hpSubject.NotifyAllObservers();
    }

    public void SetCurrShadowValue(float value)
    {
        // Shows the signed change to one decimal: going from 5 to 3.5 gives -1.5, and an unchanged
        // value shows +0.0.
        string numberShow = "";
        if (currShadowValue > value)
            numberShow = string.Format("-{0}", (currShadowValue - value).ToString("F1"));
        else
            numberShow = string.Format("+{0}", (value - currShadowValue).ToString("F1"));

        GameObject.FindGameObjectWithTag("NumberDrawer").GetComponent<NumberDrawer>()
            .DrawShadowNumber(numberShow);


        currShadowValue = value;
        shadowValueSubject.NotifyAllObservers();
    }

    public void ShadowBackJudge()
    {
        // Once shadow back has triggered, the counter is left alone.
        if (hasShadowBackTriggered)
            return;

        // The counter moves only while the ShadowBack status is absent. At shadow level 1 it rises
        // by one; at higher levels it falls by one but never below 0.
        if (!statusMng.IsStatusExisting(TinyLightEnum.StatusType.ShadowBack))
        {
            if (CurrShadowLevel == 1)
            {
                Status statusCount = statusMng.GetStatus(TinyLightEnum.StatusType.ShadowBackCount);
                statusCount.SetIntParameter(statusCount.IntParameter + 1);
                return;
            }

            int count = BattleRoomFunction.monsterHolder.StatusMng.
                GetStatus(TinyLightEnum.StatusType.ShadowBackCount).IntParameter;
            BattleRoomFunction.monsterHolder.StatusMng.
                GetStatus(TinyLightEnum.StatusType.ShadowBackCount)
                .SetIntParameter(count > 0 ? count - 1 : 0);
        }
    }

    public void RestoreShadowValue()
    {
        // Under BreakDown, no shadow value is restored and a log line is written instead.
        if (statusMng.IsStatusExisting(TinyLightEnum.StatusType.BreakDown))
        {
            BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Status_BK_NoSV), currentMonster.GetMonsterName()));
            return;
        }

        // Example: restore 10, light grace coefficient 0.2, buff 0.1 and no debuff give 10 * (1 -
        // 0.2 + 0.1) = 9.
        float restoreAmount = currentMonster.ShadowValueRestore *
                                    (1 - PlayerInfoHolder.gamingPlayer.LightGraceMng.TryGetCoe1(TinyLightEnum.LightGraceType.ShaValRestoreDown)
                                   + BattleRoomFunction.monsterHolder.BuffMng.GetBuffSum(TinyLightEnum.NewBuffType.ShadowValueRestore)
                                   - BattleRoomFunction.monsterHolder.BuffMng.GetDebuffSum(TinyLightEnum.NewDebuffType.ShadowValueRestore));

        // Capped at MaxShadowValue, so at 95 of 100 a restore of 9 sets exactly 100.
        SetCurrShadowValue(CurrShadowValue + restoreAmount >= currentMonster.MaxShadowValue ?
                                    currentMonster.MaxShadowValue : CurrShadowValue + restoreAmount);
    }

    public void AddShadowValue(float addAmount)
    {
        // Uses the same cap as RestoreShadowValue but has no BreakDown check and no modifiers.
        SetCurrShadowValue(CurrShadowValue + addAmount >= currentMonster.MaxShadowValue ?
                                    currentMonster.MaxShadowValue : CurrShadowValue + addAmount);
    }

    public bool WillAttack()
    {
        float tempAtkWill = 0;
        // NWS_Shield takes priority over NWS_Weakness, and each replaces the level-based chance
        // with a fixed one. The AtkWillPlus bonus is still reset or raised below.
        if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.NWS_Shield))
            tempAtkWill = 0.7f;
        else if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(TinyLightEnum.StatusType.NWS_Weakness))
            tempAtkWill = 0.2f;
        else
            tempAtkWill = currentMonster.AtkWillList[currShadowLevel - 1] + statusMng.GetStatus(TinyLightEnum.StatusType.AtkWillPlus).FloatParameter;

        // The float Random.Range includes both ends. A hit resets the accumulated bonus and a miss
        // adds AtkWillPlus: with base 0.3 and AtkWillPlus 0.1, the chance is 0.4 after one miss
        // and 0.5 after two.
        if (Random.Range(0.0f, 1.0f) <= tempAtkWill)
        {
            statusMng.GetStatus(TinyLightEnum.StatusType.AtkWillPlus).SetFloatParameter(0);
            return true;
        }
        else
        {
            statusMng.GetStatus(TinyLightEnum.StatusType.AtkWillPlus).SetFloatParameter(
                statusMng.GetStatus(TinyLightEnum.StatusType.AtkWillPlus).FloatParameter + currentMonster.AtkWillPlus);
            return false;
        }
    }

    public void ReceiveDamage(Damage dmg)
    {
        // Defense and damage-taken rates scale the raw value first, and True damage skips defense.
        // Example: 100 physical damage against 300 effective defense with no buffs becomes 100 *
        // 0.5 * 1 = 50.
        switch (dmg.DmgType)
        {
            case TinyLightEnum.DamageType.Phy:
                dmg.DmgValue = dmg.DmgValue * GetFinalPdefRate() * GetFinalTakeDmgDownRate();
                break;
            case TinyLightEnum.DamageType.Mag:
                dmg.DmgValue = dmg.DmgValue * GetFinalMdefRate() * GetFinalTakeDmgDownRate();
                break;
            case TinyLightEnum.DamageType.True:
                dmg.DmgValue = dmg.DmgValue * GetFinalTakeDmgDownRate();
                break;
        }

        // Statuses adjust the scaled damage before any shield sees it.
        statusMng.ProcessDMG(ref dmg);

        // A remaining value of 0 means the shields absorbed everything; otherwise the message
        // reports the shield total that existed before absorption.
        if (shieldMng.GetShieldSum() != 0)
        {
            int originalShieldValue = shieldMng.GetShieldSum();
            shieldMng.ConsumeShield(ref dmg);
            if (dmg.DmgValue == 0)
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Shield_Resist1), currentMonster.GetMonsterName()));
            else
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(TinyLightEnum.CombatLocalKey.Shield_Resist2), currentMonster.GetMonsterName(), originalShieldValue));
        }

        // Fractional damage rounds up, so 12.2 removes 13 HP; HP is not clamped at 0 here.
        SetCurrHp(currHp - Mathf.CeilToInt(dmg.DmgValue));

        GameObject.FindGameObjectWithTag("NumberDrawer").GetComponent<NumberDrawer>()
            .DrawDamageNumber(TinyLightEnum.DrawNumberSide.MonsterSide, dmg);
    }

    /// <summary>
    /// Capped at the buffed max HP: 90 of 100 healed by 20 gives 100.
    /// </summary>
    public void Heal(int healAmount)
    {
        SetCurrHp(currHp + healAmount >= GetFinalMaxHp() ?
                                    GetFinalMaxHp() : currHp + healAmount);
    }

    /// <summary>
    /// Level 2 multiplies by DefIncreaseList[0], which is filled from DefPlus2, and level 3 uses
    /// index 1. An effective defense d gives a taken-damage rate of 1 - d / (d + 300): 0 gives 1.0,
    /// 300 gives 0.5 and 900 gives 0.25.
    /// </summary>
    public float GetFinalPdefRate() // 0.0-1.0
    {
        float pdef = 0;
        if (CurrShadowLevel == 1)
            pdef = currentMonster.PhyDef;
        else
            pdef = currentMonster.PhyDef * (1 + currentMonster.DefIncreaseList[CurrShadowLevel - 2]);

        float tempPdef = pdef * (1 + buffMng.GetBuffSum(TinyLightEnum.NewBuffType.PDef) - buffMng.GetDebuffSum(TinyLightEnum.NewDebuffType.PDef));
        return 1.0f - tempPdef / (tempPdef + 300);
    }

    /// <summary>
    /// Same formula as GetFinalPdefRate, using magic defense and the MDef buffs.
    /// </summary>
    public float GetFinalMdefRate() // 0.0-1.0
    {
        float mdef = 0;
        if (CurrShadowLevel == 1)
            mdef = currentMonster.MagDef;
        else
            mdef = currentMonster.MagDef * (1 + currentMonster.DefIncreaseList[CurrShadowLevel - 2]);

        float tempMdef = mdef * (1 + buffMng.GetBuffSum(TinyLightEnum.NewBuffType.MDef) - buffMng.GetDebuffSum(TinyLightEnum.NewDebuffType.MDef));
        return 1.0f - tempMdef / (tempMdef + 300);
    }

    /// <summary>
    /// Multiplier on incoming damage: TakeDmgDown 0.2 and TakeDmgUp 0.1 give 1 - 0.2 + 0.1 = 0.9.
    /// </summary>
    public float GetFinalTakeDmgDownRate()
    {
        return 1
        - buffMng.GetBuffSum(TinyLightEnum.NewBuffType.TakeDmgDown)
        + buffMng.GetDebuffSum(TinyLightEnum.NewDebuffType.TakeDmgUp);
    }

    public float GetFinalDMGUpRate()
    {
        return 1
        + buffMng.GetBuffSum(TinyLightEnum.NewBuffType.Dmg)
        - buffMng.GetDebuffSum(TinyLightEnum.NewDebuffType.Dmg);
    }

    /// <summary>
    /// Example: Atk 20 at shadow level 2 with AtkPlus2 0.5 gives 30, and an Atk buff of 0.1 makes
    /// 33. The result is rounded up to a whole number but returned as a float.
    /// </summary>
    public float GetFinalAtk()
    {
        float tempAtk;
        if (CurrShadowLevel == 1)
            tempAtk = currentMonster.Atk;
        else
            tempAtk = currentMonster.Atk * (1 + currentMonster.AtkIncreaseList[CurrShadowLevel - 2]);

        return Mathf.CeilToInt(tempAtk * (1 + buffMng.GetBuffSum(TinyLightEnum.NewBuffType.Atk) - buffMng.GetDebuffSum(TinyLightEnum.NewDebuffType.Atk)));
    }

    /// <summary>
    /// The loaded base Hp with Hp buffs and debuffs, rounded up: 95 * 1.1 = 104.5 gives 105.
    /// </summary>
    public int GetFinalMaxHp()
    {
        return Mathf.CeilToInt(currentMonster.Hp * (1 + buffMng.GetBuffSum(TinyLightEnum.NewBuffType.Hp) - buffMng.GetDebuffSum(TinyLightEnum.NewDebuffType.Hp)));
    }

    /// <summary>
    /// Only the three monster types set a path. If the file does not exist, nothing is read and the
    /// monster keeps its default stats.
    /// </summary>
    private void ReadMonsterData()
    {
        string path = "";
        string rootNode = "";

        switch (currentMonsterType)
        {
            case TinyLightEnum.MonsterType.NormalMonster:
                path = Application.streamingAssetsPath + "/GameData/NormalMonsterData.xml";
                rootNode = "NormalMonster";
                break;
            case TinyLightEnum.MonsterType.EliteMonster:
                path = Application.streamingAssetsPath + "/GameData/AdvancedMonsterData.xml";
                rootNode = "AdvancedMonster";
                break;
            case TinyLightEnum.MonsterType.BossMonster:
                path = Application.streamingAssetsPath + "/GameData/BossMonsterData.xml";
                rootNode = "BossMonster";
                break;
        }

        if (System.IO.File.Exists(path))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(path);

            // Walks from the root node to the child named after the monster's full type name, then
            // to the Lv<MonsterLevel> child, and copies each known element.
            XmlNode configuration = xmlDoc.SelectSingleNode(rootNode);
            foreach (XmlNode typeNode in configuration.ChildNodes)
            {
                if (typeNode.Name == currentMonster.GetType().ToString())
                {
                    foreach (XmlNode levelNode in typeNode)
                    {
                        if (levelNode.Name == "Lv" + currentMonster.MonsterLevel)
                        {
                            // List entries are appended in the XML's element order, so AtkWill1,
                            // AtkWill2 and AtkWill3 must appear in that order for
                            // AtkWillList[level - 1] to match. Likewise, the level 2 entries must
                            // come before the level 3 ones.
                            foreach (XmlNode node in levelNode)
                            {
                                switch (node.Name)
                                {
                                    case "MaxShaVal":
                                        // Floats parse with the invariant culture, so a dot is the
                                        // decimal separator whatever the system locale.
                                        currentMonster.MaxShadowValue = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "ShaValRestore":
                                        currentMonster.ShadowValueRestore = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "InitShaVal":
                                        currentMonster.InitShadowValue = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "Atk":
                                        currentMonster.Atk = int.Parse(node.InnerText);
                                        break;
                                    case "Hp":
                                        currentMonster.Hp = int.Parse(node.InnerText);
                                        break;
                                    case "Pdef":
                                        currentMonster.PhyDef = int.Parse(node.InnerText);
                                        break;
                                    case "Mdef":
                                        currentMonster.MagDef = int.Parse(node.InnerText);
                                        break;
                                    case "AtkWill1":
                                        currentMonster.AtkWillList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "ScareProb":
                                        currentMonster.ScareProb = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "AtkProbPlus":
                                        currentMonster.AtkWillPlus = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "ShaValReq2":
                                        currentMonster.ShadowLevelReqList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "AtkPlus2":
                                        currentMonster.AtkIncreaseList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "DefPlus2":
                                        currentMonster.DefIncreaseList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "AtkWill2":
                                        currentMonster.AtkWillList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "ShaValReq3":
                                        currentMonster.ShadowLevelReqList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "AtkPlus3":
                                        currentMonster.AtkIncreaseList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "DefPlus3":
                                        currentMonster.DefIncreaseList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                    case "AtkWill3":
                                        currentMonster.AtkWillList.Add(float.Parse(node.InnerText, CultureInfo.InvariantCulture));
                                        break;
                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
