/*
 * Skill stone that, when used, deals one physical hit from the player to the monster, scaled by
 * the current charge level. SkillStoneFunction builds the Damage, logs the use to the battle
 * console and applies the Damage to the monster. It then passes the same Damage to the light-grace
 * manager. Instances come only from GetObject, and CurrChargeLevel indexes a four-entry table, so
 * it must stay within 0 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using EnumList = TinyLightEnum;
//DeterminedSlash
public class Knight_DeterminedSlash:SkillStone{

	EnumList.KnightSkillStone tag= EnumList.KnightSkillStone.DeterminedSlash;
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
		
	private Knight_DeterminedSlash(){
		tag = EnumList.KnightSkillStone.DeterminedSlash;
		// The stone level is copied once here, so later changes in the manager are not seen by
		// this instance.
		skillStoneLevel = PlayerInfoHolder.skillStoneManager.DeterminedSlashLevel;
		maxChargeLevel = 3;
		chargeReqList = new List<float>{ 4, 6, 9 };
		defCoolDown = 1;
		currChargeValue = 0f;
		currChargeLevel = 0;
		currCoolDown = 0;
	}

	public static Knight_DeterminedSlash GetObject(){
		return new Knight_DeterminedSlash ();
	}

	public override void SkillStoneFunction(){
		List<float> eff = new List<float> {1,1.20f,1.28f,1.40f};
		// Damage value = eff[level] * final attack * damage-up rate, e.g. 1.20 * 50 * 1.0 = 60 at
		// level 1.
		Damage dmg = new Damage (EnumList.DamageSource.Player, EnumList.DamageType.Phy, true, eff[CurrChargeLevel] * PlayerInfoHolder.gamingPlayer.GetFinalAtk() * PlayerInfoHolder.gamingPlayer.GetPlayerDMGUpRate());
		BattleRoomFunction.console.Write(string.Format (PlayerInfoHolder.localization.GetCombatString (EnumList.CombatLocalKey.Use), PlayerInfoHolder.playerInfo.PlayerName, PlayerInfoHolder.localization.GetCombatString (EnumList.CombatLocalKey.Knight_DSName)));
		BattleRoomFunction.monsterHolder.ReceiveDamage(dmg);
		// Runs after ReceiveDamage and gets the same Damage object the monster received.
		PlayerInfoHolder.gamingPlayer.LightGraceMng.OnPlayerDealDMG (dmg);
	}

	public override string PrintDescription(){
		return string.Format(PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Knight_DSDes),GetCoe1());
	}

	/// <summary>
	/// Shows the current level's percentage in green. A level outside 0 to 3 leaves the placeholder
	/// text.
	/// </summary>
	string GetCoe1(){
		string outp = "Para1NotFound";
		switch (currChargeLevel) {
		case 0: outp = "<color=green>100%</color> / 120% / 128% / 140%";
			break;
		case 1: outp = "100% / <color=green>120%</color> / 128% / 140%";
			break;
		case 2: outp = "100% / 120% / <color=green>128%</color> / 140%";
			break;
		case 3: outp = "100% / 120% / 128% / <color=green>140%</color>";
			break;
		}
		return outp;
	}

	public override string GetName(){
		return PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Knight_DSName);
	}


}
