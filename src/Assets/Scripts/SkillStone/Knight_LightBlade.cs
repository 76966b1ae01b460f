/*
 * Skill stone that, when used, puts a Knight_LightBlade status on the player and stores two
 * per-use values on itself for other code to read. SkillStoneFunction resets availableTriggerNum
 * to 1, sets shadowValueCutCoe from the charge level, adds the status and then sets the status's
 * int parameter. Instances come only from GetObject, and CurrChargeLevel indexes four-entry
 * tables, so it must stay within 0 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using EnumList = TinyLightEnum;
//LightBlade
public class Knight_LightBlade:SkillStone{

	EnumList.KnightSkillStone tag= EnumList.KnightSkillStone.LightBlade;
	int skillStoneLevel;
	int maxChargeLevel= 3;
	List<float> chargeReqList;
	int defCoolDown= 3;
	float currChargeValue=0f;
	int currChargeLevel= 0;
	int currCoolDown= 0;

	//專屬變數
	//傷害減免
	public float shadowValueCutCoe;
	//處決 0:未觸發 1:有效但未使用 2:使用處決已騎乘
	public int availableTriggerNum;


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

	private Knight_LightBlade(){
		tag = EnumList.KnightSkillStone.LightBlade;
		skillStoneLevel = PlayerInfoHolder.skillStoneManager.LightBladeLevel;
		maxChargeLevel = 3;
		chargeReqList = new List<float>{ 8, 12, 20 };
		defCoolDown = 3;
		currChargeValue = 0f;
		currChargeLevel = 0;
		currCoolDown = 0;
	}

	public static Knight_LightBlade GetObject(){
		return new Knight_LightBlade ();
	}

	public override void SkillStoneFunction(){
		List<int> intensity = new List<int> {1,1,2,2};
		List<float> stgrnth = new List<float> {5,8,10,14};

		// Each use resets this state, whatever value the previous use left.
		availableTriggerNum = 1;
		shadowValueCutCoe = stgrnth [CurrChargeLevel];
		// The status must be added before GetStatus looks it up on the next line. At level 2 its
		// int parameter becomes 2 and shadowValueCutCoe becomes 10.
		PlayerInfoHolder.gamingPlayer.StatusMng.AddStatus (new Status (EnumList.StatusType.Knight_LightBlade, 0));
		PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus (EnumList.StatusType.Knight_LightBlade).SetIntParameter( intensity[CurrChargeLevel] );
	}

	public override string PrintDescription(){
		return string.Format(PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Knight_LBDes),GetPara1(),GetPara2());
	}

	/// <summary>
	/// GetPara1 shows the intensity table and GetPara2 the strength table, each with the current
	/// level's entry in green. A level outside 0 to 3 leaves the placeholder text.
	/// </summary>
	string GetPara1(){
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

	string GetPara2(){
		string outp = "Para1NotFound";
		switch (currChargeLevel) {
		case 0: outp = "<color=green>5</color> / 8 / 10 / 14";
			break;
		case 1: outp = "5 / <color=green>8</color> / 10 / 14";
			break;
		case 2: outp = "5 / 8 / <color=green>10</color> / 14";
			break;
		case 3: outp = "5 / 8 / 10 / <color=green>14</color>";
			break;
		}
		return outp;
	}

	public override string GetName(){
		return PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Knight_LBName);
	}


}
