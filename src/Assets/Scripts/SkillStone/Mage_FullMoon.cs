/*
 * Skill stone that deals one magic hit from the player to the monster, heals the player when the
 * hit is critical, and then removes the monster's Mage_MLMark status. The Damage is built first,
 * with the static isSource flag true only while it is constructed. The heal uses that Damage's
 * value before the hit is logged and applied to the monster, and the light-grace manager is told
 * last. CurrChargeLevel indexes a four-entry table, so it must stay within 0 to 3.
 */
using System.Collections.Generic;
using EnumList = TinyLightEnum;
using UnityEngine;
//FullMoon
public class Mage_FullMoon:SkillStone{

	EnumList.MageSkillStone tag= EnumList.MageSkillStone.FullMoon;
	int skillStoneLevel;
	int maxChargeLevel= 3;
	List<float> chargeReqList;
	int defCoolDown= 3;
	float currChargeValue=0f;
	int currChargeLevel= 0;
	int currCoolDown= 0;
	/// <summary>
	/// This flag is static, so every instance shares it. SkillStoneFunction sets it to true and
	/// then back to false around the Damage constructor.
	/// </summary>
	public static bool isSource = false;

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

	private Mage_FullMoon(){
		tag = EnumList.MageSkillStone.FullMoon;
		skillStoneLevel = PlayerInfoHolder.skillStoneManager.FullMoonLevel;
		maxChargeLevel = 3;
		chargeReqList = new List<float>{ 8, 12, 20 };
		defCoolDown = 3;
		currChargeValue = 0f;
		currChargeLevel = 0;
		currCoolDown = 0;
	}

	public static Mage_FullMoon GetObject(){
		return new Mage_FullMoon ();
	}

	public override void SkillStoneFunction(){
		List<float> eff = new List<float> {2,2.40f,2.60f,3.00f};
		isSource = true;
		// Damage value = eff[level] * final attack * damage-up rate, e.g. 2.60 * 50 * 1.0 = 130 at
		// level 2.
		Damage dmg = new Damage (EnumList.DamageSource.Player, EnumList.DamageType.Mag, true, eff[CurrChargeLevel] * PlayerInfoHolder.gamingPlayer.GetFinalAtk() * PlayerInfoHolder.gamingPlayer.GetPlayerDMGUpRate());
		isSource = false;

		if (dmg.IsCritDmg) {
			// Heals a quarter of the hit, rounded up, e.g. 0.25 * 101 = 25.25 gives 26.
			PlayerInfoHolder.gamingPlayer.Heal (Mathf.CeilToInt (0.25f * dmg.DmgValue));
		}
		BattleRoomFunction.console.Write(string.Format (PlayerInfoHolder.localization.GetCombatString (EnumList.CombatLocalKey.Use), PlayerInfoHolder.playerInfo.PlayerName, PlayerInfoHolder.localization.GetCombatString (EnumList.CombatLocalKey.Mage_FMName)));
		BattleRoomFunction.monsterHolder.ReceiveDamage(dmg);
		// The mark is cleared only after the damage has been applied to the monster.
		BattleRoomFunction.monsterHolder.StatusMng.TryRemoveStatusByTag (EnumList.StatusType.Mage_MLMark);
		PlayerInfoHolder.gamingPlayer.LightGraceMng.OnPlayerDealDMG (dmg);
	}

	public override string PrintDescription(){
		return string.Format(PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Mage_FMDes),GetPara1());
	}

	string GetPara1(){
		string outp = "Para1NotFound";
		switch (currChargeLevel) {
		case 0: outp = "<color=green>200%</color> / 240% / 260% / 300%";
			break;
		case 1: outp = "200% / <color=green>240%</color> / 260% / 300%";
			break;
		case 2: outp = "200% / 240% / <color=green>260%</color> / 300%";
			break;
		case 3: outp = "200% / 240% / 260% / <color=green>300%</color>";
			break;
		}
		return outp;
	}

	public override string GetName(){
		return PlayerInfoHolder.localization.GetCombatString(EnumList.CombatLocalKey.Mage_FMName);
	}
}
