/*
 * Runs one monster's turn logic. MonsterBehaviour skips the turn while the MB_InCharge status is
 * present; otherwise it uses WillAttack and fixed 30% rolls to pick an attack or a function skill.
 * Most skills branch on the spell form, which is whichever of the MB_Alfa, MB_Beta or MB_Gama
 * statuses the shared monsterHolder carries, as reported by CurrSpellForm. FuncSkill2 tags its
 * buffs with the read tag of the current form; AtkSkill1 can then extend them in MB_Gama form, and
 * BadSwitch strips the current form's set. FuncSkill1 and BadSwitch both call SwitchSpellForm to
 * rotate the form, and AtkSkill2 and BadSwitch share two public static flags.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using static TinyLightEnum;
using static ConfirmAndMessage;

public class MagicBook: MonsterAbstract{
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
    /// Static, so one value is shared by every instance and can be read without one. AtkSkill2
    /// clears both when a charge starts, and BadSwitch sets isBadSwitch when it cancels a charge.
    /// </summary>
    public static bool hasDelayTriggered;
    public static bool isBadSwitch;

    /// <summary>
    /// Read-only; the constructor fixes it at 1.
    /// </summary>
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

    /// <summary>
    /// Creates the four lists empty rather than leaving them null, so code reading them before a
    /// setter runs sees zero entries.
    /// </summary>
    public MagicBook(){
        monsterLevel = 1;

        atkWillList = new List<float>();
        shadowLevelReqList = new List<float>();
        atkIncreaseList = new List<float>();
        defIncreaseList = new List<float>();
    }

    /// <summary>
    /// Chooses one skill per turn. A charge blocks everything else; otherwise WillAttack picks
    /// between the two attacks and the two function skills.
    /// </summary>
    public override void MonsterBehaviour(){
        // While the charge status lasts, the turn is only a console message, and no skill runs.
        if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.MB_InCharge)){
            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Status_MBInCharge));//"『蓪蓪』：「处于蓄力状态」"
            return;
        }
        
        if(BattleRoomFunction.monsterHolder.WillAttack())
        {
            // A roll of 30% or less starts a charge with AtkSkill2; otherwise the multi-hit spell
            // AtkSkill1 runs.
            if(!BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.MB_InCharge) && 
                (Random.Range(0f, 1f) <= 0.3f))
            {//做出攻击
                AtkSkill2();
            }
            else{//攻击
                AtkSkill1();
            }
        }
        else{
            // A roll of 30% or less switches form and shortens debuffs with FuncSkill1; the other
            // 70% goes to FuncSkill2, which casts chant buffs.
            if(Random.Range(0f, 1f) <= 0.3f)
            {//做出功能
                FuncSkill1();
            }
            else{//功能
                FuncSkill2();
            }
        }
    }

    /// <summary>
    /// Casts a multi-hit magic spell whose side effects depend on the current form: MB_Beta heals
    /// per hit, MB_Alfa may add a bonus hit, and MB_Gama extends read buffs once per hit after all
    /// hits land.
    /// </summary>
    private void AtkSkill1(){
        int attackTime;
        
        // The integer overload of Random.Range excludes the upper bound, so attackTime is 3, 4 or
        // 5.
        attackTime = (Random.Range(3,6));

        BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk1Tell), attackTime));//"『蓪蓪』：「施放 {0} 重咒术——『{1}』」"

        for(int i = 0; i < attackTime; i++){
            // Each hit is 30% of final attack times the damage-up rate. For example, final attack
            // 100 and rate 1.2 give 36 per hit.
            Damage DMG0 = new Damage(DamageSource.Monster, DamageType.Mag, false, 0.3f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate());
            PlayerInfoHolder.gamingPlayer.ReceiveDamage(DMG0);

            // CurrSpellForm is evaluated again on every hit.
            if(CurrSpellForm() == StatusType.MB_Beta){//'逐'
                // DmgValue is read after ReceiveDamage has taken the Damage object, and half of it
                // is rounded up. For example, 31 heals 16.
                int actualDmg = Mathf.CeilToInt(DMG0.DmgValue * 0.5f);
                BattleRoomFunction.monsterHolder.Heal(actualDmg);
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk1Tell1), actualDmg));//"『{0}逐』：「此魔法被附带吸血效果，『蓪蓪』回复了 {0} 点魔法值」"
            }
            else if(CurrSpellForm() == StatusType.MB_Alfa){//'湮'
                // A 50% chance per hit adds a second magic hit at 15% of final attack times the
                // damage-up rate, which is half the main hit.
                if(Random.Range(0f, 1f) <= 0.5f){
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk1Tell2));//"『{0}湮』：「此魔法被附带 WIND 属性」"
                    PlayerInfoHolder.gamingPlayer.ReceiveDamage(new Damage(DamageSource.Monster, DamageType.Mag, false, 0.15f * BattleRoomFunction.monsterHolder.GetFinalAtk() * BattleRoomFunction.monsterHolder.GetFinalDMGUpRate()));
                }
            }
        }

        try
        {
            if(CurrSpellForm() == StatusType.MB_Gama){//'源'
                // Only non-empty tag groups are collected, so the random picks below never index
                // an empty list.
                List<List<Buff>> readBuffLists = new List<List<Buff>>();
                if(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(BuffDebuffTag.MB_Read_Alfa).Count != 0){
                    readBuffLists.Add(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(BuffDebuffTag.MB_Read_Alfa));
                }
                if(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(BuffDebuffTag.MB_Read_Beta).Count != 0){
                    readBuffLists.Add(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(BuffDebuffTag.MB_Read_Beta));
                }
                if(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(BuffDebuffTag.MB_Read_Gama).Count != 0){
                    readBuffLists.Add(BattleRoomFunction.monsterHolder.BuffMng.GetAllBuffByTag(BuffDebuffTag.MB_Read_Gama));
                }

                // With no read buffs nothing is extended. Each of the attackTime rounds picks a
                // tag group uniformly, then one buff in it, and extends that buff by 1, so one
                // buff can be picked several times.
                if(readBuffLists.Count != 0){
                    for(int i = 0; i < attackTime; i++){
                        List<Buff> buffList = readBuffLists[Random.Range(0, readBuffLists.Count)];
                        buffList[Random.Range(0, buffList.Count)].Extend(1);
                        BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk1Tell3));//"『{0}源』：「某些癫狂的咒文的持续回合正在延长」"
                    }
                }
            }
        }
        catch(System.Exception)
        {
            // Any exception raised in the MB_Gama branch is shown in a message box and does not
            // propagate out of the attack.
            CfmMsg.MessageBox("Error: StatusType.MB_Gama", MessageButtonEvents.Default);
        }
    }

    /// <summary>
    /// Starts a charge. While MB_InCharge exists, MonsterBehaviour does nothing else, and BadSwitch
    /// treats the charge as a reason to double its charging unit and then cancel it.
    /// </summary>
    private void AtkSkill2(){
        BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(StatusType.MB_InCharge, 2));//wont be extended in current use
        hasDelayTriggered = false;
        isBadSwitch = false;
    }//'休眠蓄力'

    /// <summary>
    /// Rotates to another form, then shortens every debuff on the monster by 1. The message is
    /// written only when at least one debuff exists.
    /// </summary>
    private void FuncSkill1(){
        SwitchSpellForm();
        List<Debuff> debuffList = BattleRoomFunction.monsterHolder.BuffMng.GetAllDebuff();
        if(debuffList.Count != 0){
            foreach(Debuff debuff in debuffList){
                debuff.Shorten(1);
            }
            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun1Tell));//"『蓪蓪』：「在施法之间，各项负面剂量正在疏散」"
        }
    }//'真言切换'

    /// <summary>
    /// Casts two of three chant buff sets, tagged by the current form so BadSwitch can later strip
    /// them and AtkSkill1 in MB_Gama form can extend them.
    /// </summary>
    public static void FuncSkill2(){
        BuffDebuffTag buffDebuffTag = BuffDebuffTag.MB_Read_Alfa;
        // The tag starts as MB_Read_Alfa, and the MB_Debug case does not change it.
        switch(CurrSpellForm()){
            case StatusType.MB_Alfa:
                buffDebuffTag = BuffDebuffTag.MB_Read_Alfa;
                break;
            case StatusType.MB_Beta:
                buffDebuffTag = BuffDebuffTag.MB_Read_Beta;
                break;
            case StatusType.MB_Gama:
                buffDebuffTag = BuffDebuffTag.MB_Read_Gama;
                break;
            case StatusType.MB_Debug:
                CfmMsg.MessageBox("Error: FuncSkill2() == StatusType.MB_Debug",MessageButtonEvents.Default);
                break;
        }

        // Removes one of the three indices at random, so exactly two chants are cast, in ascending
        // order. For example, removing 1 leaves {0, 2}: the defence pair, then the damage buff.
        List<int> timesList = new List<int>(){0, 1, 2};
        timesList.RemoveAt(Random.Range(0, timesList.Count));

        foreach(int item in timesList){
            switch(item){
                case 0:
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.PDef, 0.2f, 99, buffDebuffTag);
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.MDef, 0.2f, 99, buffDebuffTag);
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun2Tell));//"『蓪蓪』：「正在咏唱重咒文——『破防之圣火』」"
                    break;
                case 1:
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.Atk, 0.1f, 99, buffDebuffTag);
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.TakeDmgDown, 0.075f, 99, buffDebuffTag);
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun2Tell1));//"『蓪蓪』：「正在咏唱重咒文——『狩猎的总矛』」"
                    break;
                case 2:
                    BattleRoomFunction.monsterHolder.BuffMng.AddBuff(NewBuffType.Dmg, 0.1f, 99, buffDebuffTag);
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun2Tell2));//"『蓪蓪』：「正在咏唱重咒文——『执著的人类』」"
                    break;
            }
        }
    }//(Unlisted:LOH)'破防之圣火','狩猎的总矛','执著的人类'

    /// <summary>
    /// Strips every buff tagged for the current form, then turns the monster's missing HP into
    /// skill-stone charge or player light value, and finally switches form.
    /// </summary>
    public static void BadSwitch(){
        switch(CurrSpellForm()){
            case StatusType.MB_Alfa:
                if(BattleRoomFunction.monsterHolder.BuffMng.TryRemoveAllBuffByTag(BuffDebuffTag.MB_Read_Alfa)){
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_BadSwitch), "α"));//"『{0}』：「蓪蓪 正在试音节『[R]』，所有正在进行的 {0} 咒文都不再奏效」"
                }
                break;
            case StatusType.MB_Beta:
                if(BattleRoomFunction.monsterHolder.BuffMng.TryRemoveAllBuffByTag(BuffDebuffTag.MB_Read_Beta)){
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_BadSwitch), "β"));//"『{0}』：「蓪蓪 正在试音节『[R]』，所有正在进行的 {0} 咒文都不再奏效」"
                }
                break;
            case StatusType.MB_Gama:
                if(BattleRoomFunction.monsterHolder.BuffMng.TryRemoveAllBuffByTag(BuffDebuffTag.MB_Read_Gama)){
                    BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_BadSwitch), "γ"));//"『{0}』：「蓪蓪 正在试音节『[R]』，所有正在进行的 {0} 咒文都不再奏效」"
                }
                break;
            case StatusType.MB_Debug:
                CfmMsg.MessageBox("Error: CurrSpellForm() == StatusType.MB_Debug",MessageButtonEvents.Default);
                break;
        }

        // The unit is 1.5 per step, or 3 if a charge is in progress. In that case the charge is
        // also removed and isBadSwitch is set.
        float unit = 1.5f;
        if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.MB_InCharge)){
            unit = 3f;
            isBadSwitch = true;
            BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag(StatusType.MB_InCharge);
        }

        // lossPercent is the missing fraction of max HP, and count is the number of 5% steps,
        // rounded. For example, CurrHp 620 of 1000 gives 0.38, then 7.6, so count is 8. At full
        // HP, count is 0 and nothing is charged.
        float lossPercent = 1- (float)BattleRoomFunction.monsterHolder.CurrHp / BattleRoomFunction.monsterHolder.GetFinalMaxHp();
        Debug.Log("lossPercent: " + lossPercent);
        int count = Mathf.RoundToInt(lossPercent / 0.05f);
        Debug.Log("monsterHolder.CurrHp: " + BattleRoomFunction.monsterHolder.CurrHp + "; monsterHolder.GetFinalMaxHp(): " + BattleRoomFunction.monsterHolder.GetFinalMaxHp());
        Debug.Log("unit: " + unit + "; count: " + count);

        int random = 0;
        float totalLightValue = 0;
        // Each step picks a random stone, and the same stone may repeat. A stone below its max
        // charge level is charged by unit; for a full stone, unit goes to totalLightValue instead.
        // For example, 8 steps at unit 3 onto only full stones give 24.
        for(int i = 0; i < count; i++){
            random = Random.Range(0, PlayerInfoHolder.skillStoneManager.SkillStoneList.Count);
            if(PlayerInfoHolder.skillStoneManager.SkillStoneList[random].CurrChargeLevel != PlayerInfoHolder.skillStoneManager.SkillStoneList[random].MaxChargeLevel){
                PlayerInfoHolder.skillStoneManager.ChargeSkillStone(random, unit, true);
                Debug.Log("charged");
            }
            else{
                totalLightValue += unit;
            }
        }
        Debug.Log("totalLightValue: " + totalLightValue);

        // The light gain is capped at the player's current max light value.
        if(PlayerInfoHolder.gamingPlayer.CurrLightValue + totalLightValue > PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue())
        {
            PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.GetCurrMaxLightValue());
        }
        else{
            PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue + totalLightValue);
        }

        // The form switches after the buffs of the old form have been removed.
        SwitchSpellForm();
    }

    /// <summary>
    /// Replaces the current form status with one of the other two, chosen uniformly. If the current
    /// form is MB_Debug, or the status removal returns false, the form is left unchanged.
    /// </summary>
    private static void SwitchSpellForm(){
        StatusType currStatusType = MagicBook.CurrSpellForm();
        List<StatusType> statusTypeList = new List<StatusType>(){ StatusType.MB_Alfa, StatusType.MB_Beta, StatusType.MB_Gama };

        if(statusTypeList.Contains(currStatusType)){
            statusTypeList.Remove(currStatusType);
            if(BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag(currStatusType)){
                BattleRoomFunction.monsterHolder.StatusMng.AddStatus(new Status(statusTypeList[Random.Range(0, statusTypeList.Count)]));
            }
        }
    }

    /// <summary>
    /// Checks the forms in a fixed order, Alfa then Beta then Gama, so if several were present the
    /// earliest wins. If none is present, each call shows a message box and returns MB_Debug.
    /// </summary>
    public static StatusType CurrSpellForm(){
        if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.MB_Alfa)){
            return StatusType.MB_Alfa;
        }
        else if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.MB_Beta)){
            return StatusType.MB_Beta;
        }
        else if(BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.MB_Gama)){
            return StatusType.MB_Gama;
        }
        else{
            CfmMsg.MessageBox("Error: StatusType.MB_Debug",MessageButtonEvents.Default);
            return StatusType.MB_Debug;
        }
    }

    /// <summary>
    /// Builds rich text with one bold size-7.5 heading per skill followed by its localized
    /// description. The Pas1, Atk1 and Atk2 descriptions are format strings given one, three and
    /// four newline arguments, so their placeholders become line breaks; the two Fun descriptions
    /// are appended unformatted.
    /// </summary>
    public override string GetMonsterSkillDetail()
    {
        StringBuilder skillDes = new StringBuilder();

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Pas1Name));//breaktail
        skillDes.AppendFormat(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Pas1Des) + "\n",
        "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk1Name));//breaktail
        skillDes.AppendFormat(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk1Des) + "\n",
        "\n","\n","\n");//breaktail

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk2Name));//breaktail
        skillDes.AppendFormat(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Atk2Des) + "\n",
        "\n","\n","\n","\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun1Name));//breaktail
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun1Des) + "\n");

        skillDes.AppendFormat("<size=7.5><b>{0}</b></size>\n", 
        PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun2Name));//breaktail
        skillDes.Append(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Fun2Des) + "\n");

        return skillDes.ToString();
    }

    /// <summary>
    /// Returns the localized display name, which is also what console messages use for this
    /// monster.
    /// </summary>
    public override string GetMonsterName()
    {
        return PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Name);//"『蓪蓪』"
    }

}
