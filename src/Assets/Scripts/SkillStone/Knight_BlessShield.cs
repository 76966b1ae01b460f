/*
 * Skill stone that, when used, gives the player a tagged shield with duration 1, sized as a
 * fraction of max HP chosen by the current charge level. Instances come only from GetObject, which
 * reads the stone level from the skill stone manager at that moment. CurrChargeLevel indexes
 * four-entry tables, so it must stay within 0 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using EnumList = TinyLightEnum;
//BlessShield
public class Knight_BlessShield:SkillStone{

	EnumList.KnightSkillStone tag= EnumList.KnightSkillStone.BlessShield;
	int skillStoneLevel;
	int maxChargeLevel= 3;
	List<float> chargeReqList;
	int defCoolDown= 2;
	float currChargeValue=0f;
	int currChargeLevel= 0;
	int currCoolDown= 0;

	//專屬變數
	//上次已判定提升chargeLevel的有效次數
	public int lastChargelevelUp = 0;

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

	private Knight_BlessShield(){
		tag = EnumList.KnightSkillStone.BlessShield;
		skillStoneLevel = PlayerInfoHolder.skillStoneManager.BlessShieldLevel;
		maxChargeLevel = 3;
		chargeReqList = new List<float>{ 5, 6, 7 };
		defCoolDown = 2;
		currChargeValue = 0f;
		currChargeLevel = 0;
		currCoolDown = 0;
	}

	public static Knight_BlessShield GetObject(){
		return new Knight_BlessShield ();
	}

	public override void SkillStoneFunction(){
		List<float> eff = new List<float> {0.05f,0.1f,0.12f,0.14f};
		List<int> validNum = new List<int> {1,1,2,2};
		// Shield value = eff[level] * max HP, e.g. 0.12 * 200 = 24 at level 2. AddShield puts the
		// shield in the player's shield list, runs its add behaviour and reorders the list.
		PlayerInfoHolder.gamingPlayer.ShieldMng.AddShield (eff[CurrChargeLevel]*PlayerInfoHolder.gamingPlayer.GetMaxHp(),1,EnumList.ShieldTag.Knight_BlessShield);
		lastChargelevelUp = validNum[CurrChargeLevel];
	}

	public override string PrintDescription(){
		return string.Format(PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Knight_BSDes),GetCoe1(),GetCoe2());
	}

	/// <summary>
	/// Lists all four percentages with the current charge level's entry in green. A level outside 0
	/// to 3 leaves the placeholder text. GetCoe2 does the same for the validNum counts.
	/// </summary>
	string GetCoe1(){
		string outp = "Para1NotFound";
		switch (currChargeLevel) {
		case 0: outp = "<color=green>5%</color> / 10% / 12% / 14%";
			break;
		case 1: outp = "5% / <color=green>10%</color> / 12% / 14%";
			break;
		case 2: outp = "5% / 10% / <color=green>12%</color> / 14%";
			break;
		case 3: outp = "5% / 10% / 12% / <color=green>14%</color>";
			break;
		}
		return outp;
	}

	string GetCoe2(){
		string outp = "Para1NotFound";
		switch (currChargeLevel) {
		case 0: outp = "<color=green>1</color> / 1 / 2 / 2";
			break;
		case 1: outp = "1 / <color=green>1</color> / 2 / 2";
			break;
		case 2: outp = "1 / 1 / <color=green>2</color> / 2";
			break;
		case 3: outp = "1 / 1 / 2 / <color=green>2</color>";
			break;
		}
		return outp;
	}

	public override string GetName(){
		return PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Knight_BSName);
	}

}
