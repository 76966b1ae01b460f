/*
 * Skill stone that deals one magic hit from the player to the monster and then raises the
 * monster's Mage_MLMark count by an amount set by the charge level. The hit is logged, applied and
 * passed to the light-grace manager before the mark is touched. If the monster already has the
 * mark, its int parameter grows. Otherwise a new mark is added first and then grown.
 * CurrChargeLevel indexes four-entry tables, so it must stay within 0 to 3.
 */
using System.Collections.Generic;
using EnumList = TinyLightEnum;
using UnityEngine;
//MagicOrb
public class Mage_MagicOrb:SkillStone{

	EnumList.MageSkillStone tag= EnumList.MageSkillStone.MagicOrb;
	int skillStoneLevel;
	int maxChargeLevel= 3;
	List<float> chargeReqList;
	int defCoolDown= 1;
	float currChargeValue=0f;
	int currChargeLevel= 0;
	int currCoolDown= 0;

	public override object EnumTag{
		get { return tag; }
	}
	public override int SkillStoneLevel{
		get{ return skillStoneLevel; }
	}

	public override int MaxChargeLevel{
		get { return maxChargeLevel; }
	}
	public override List<float> ChargeReqList{
		get{ return chargeReqList; }
	}
	public override int DefCoolDown{
		get{ return defCoolDown; }
	}
	public override float CurrChargeValue{
		get{ return currChargeValue; }
		set{ currChargeValue = value; }
	}
	public override int CurrChargeLevel{
		get{ return currChargeLevel; }
		set{ currChargeLevel = value; }
	}
	public override int CurrCoolDown{
		get{ return currCoolDown; }
		set{ currCoolDown = value; }
	}

	private Mage_MagicOrb (){
		tag = EnumList.MageSkillStone.MagicOrb;
		skillStoneLevel = PlayerInfoHolder.skillStoneManager.MagicOrbLevel;
		maxChargeLevel = 3;
		chargeReqList = new List<float>{ 4, 6, 9 };
		defCoolDown = 1;
		currChargeValue = 0f;
		currChargeLevel = 0;
		currCoolDown = 0;
	}

	public static Mage_MagicOrb GetObject(){
		return new Mage_MagicOrb ();
	}

	public override void SkillStoneFunction(){
		List<float> eff = new List<float> {1,1.15f,1.20f,1.30f};
		// Amount added to the mark's int parameter on each use, e.g. 3 at level 3.
		List<int> validNum = new List<int> {1,1,2,3};
		// Damage value = eff[level] * final attack * damage-up rate, e.g. 1.15 * 40 * 1.0 = 46 at
		// level 1.
		Damage dmg = new Damage (EnumList.DamageSource.Player, EnumList.DamageType.Mag, true, eff[CurrChargeLevel] * PlayerInfoHolder.gamingPlayer.GetFinalAtk() * PlayerInfoHolder.gamingPlayer.GetPlayerDMGUpRate());
		BattleRoomFunction.console.Write(string.Format (PlayerInfoHolder.localization.GetCombatString (EnumList.CombatLocalKey.Use), PlayerInfoHolder.playerInfo.PlayerName, PlayerInfoHolder.localization.GetCombatString (EnumList.CombatLocalKey.Mage_MOName)));
		BattleRoomFunction.monsterHolder.ReceiveDamage(dmg);
		PlayerInfoHolder.gamingPlayer.LightGraceMng.OnPlayerDealDMG (dmg);

		Status dvMark = BattleRoomFunction.monsterHolder.StatusMng.GetStatus(EnumList.StatusType.Mage_MLMark);
		if (dvMark != null) {
			// Adds to the existing count, e.g. a mark at 2 becomes 5 at level 3.
			dvMark.SetIntParameter (dvMark.IntParameter + validNum [CurrChargeLevel]);
		} else {
			// A new mark is added and then looked up again, so validNum is added to whatever int
			// parameter the new status starts with.
			BattleRoomFunction.monsterHolder.StatusMng.AddStatus (new Status (EnumList.StatusType.Mage_MLMark));
			BattleRoomFunction.monsterHolder.StatusMng.GetStatus (EnumList.StatusType.Mage_MLMark).SetIntParameter (BattleRoomFunction.monsterHolder.StatusMng.GetStatus (EnumList.StatusType.Mage_MLMark).IntParameter +validNum [CurrChargeLevel]);
		}
	}

	public override string PrintDescription(){
		return string.Format(PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Mage_MODes),GetPara1(),GetPara2());
	}

	/// <summary>
	/// GetPara1 shows the damage percentages and GetPara2 the mark counts, each with the current
	/// level's entry in green. A level outside 0 to 3 leaves the placeholder text.
	/// </summary>
	string GetPara1(){
		string outp = "Para1NotFound";
		switch (currChargeLevel) {
		case 0: outp = "<color=green>100%</color> / 115% / 120% / 130%";
			break;
		case 1: outp = "100% / <color=green>115%</color> / 120% / 130%";
			break;
		case 2: outp = "100% / 115% / <color=green>120%</color> / 130%";
			break;
		case 3: outp = "100% / 115% / 120% / <color=green>130%</color>";
			break;
		}
		return outp;
	}

	string GetPara2(){
		string outp = "Para2NotFound";
		switch (currChargeLevel) {
		case 0: outp = "<color=green>1</color> / 1 / 2 / 3";
			break;
		case 1: outp = "1 / <color=green>1</color> / 2 / 3";
			break;
		case 2: outp = "1 / 1 / <color=green>2</color> / 3";
			break;
		case 3: outp = "1 / 1 / 2 / <color=green>3</color>";
			break;
		}
		return outp;
	}

	public override string GetName(){
		return PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Mage_MOName);
	}
}
