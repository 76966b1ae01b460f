using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one side's shields. Every change ends with a message to the object tagged ShieldWatcher.
/// </summary>
public class ShieldManager {
	//屬性
	private List<Shield> shieldList;
	//function

	public ShieldManager(){
		shieldList = new List<Shield> ();
	}

	/// <summary>
	/// Rounds the refresh.
	/// </summary>
	public void RoundRefresh(){
		// Matches are collected first and removed afterwards, because removing from shieldList
		// inside its foreach would throw.
		List<Shield> cleanList = new List<Shield>();
		foreach (Shield i in shieldList) {
			// Only shields whose end round equals the current round are removed.
			if (i.ShieldEndRoundNum == BattleRoomFunction.roundCounter.GetRoundNum()) {
				cleanList.Add (i);
			} 
		}
		if (cleanList.Count != 0) {
			foreach(Shield i in cleanList){
				i.OnRemoveBehaviour ();
				shieldList.Remove(i);
			}
		}
		UpdateBothShield ();

	}

	/// <summary>
	/// 單純的加入護盾(不考慮tag)
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="duration">Duration.</param>
	public void AddShield(float value,int duration){
		Shield sd = new Shield (value, duration);
		shieldList.Add (sd);
		sd.OnAddBehaviour ();
		ArrangeShieldList();
	}

	/// <summary>
	/// 帶有tag的加入盾
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="tag">Tag.</param>
	public void AddShield(float value,int duration,TinyLightEnum.ShieldTag tag){
		Shield sd = new Shield (value, duration , tag);
		shieldList.Add (sd);
		sd.OnAddBehaviour ();
		ArrangeShieldList();
	}

	public int GetShieldSum(){
		int sum = 0;
		if (shieldList.Count != 0) {
			foreach (Shield i in shieldList) {
				sum += i.ShieldValue;
			}
		}
		return sum;
	}

	/// <summary>
	/// Consumes the shield.
	/// </summary>
	/// <param name="dmg">Dmg.</param>
	public void ConsumeShield(ref Damage dmg){
		List<Shield> breakList = new List<Shield>();
		// Damage is rounded up before shields absorb it, so 3.2 counts as 4.
		int dmg_left = Mathf.CeilToInt(dmg.DmgValue);
		// Shields absorb in list order, and equal damage breaks a shield. For example, shields 3
		// and 10 against damage 7.4 (8): the first breaks and leaves 5, the second drops to 5, and
		// 0 damage passes. Shields after the damage is used up still get OnHitBehaviour.
		for (int i = 0; i < shieldList.Count; i++) {
			shieldList [i].OnHitBehaviour ();
			if (shieldList[i].ShieldValue > dmg_left) {
				shieldList [i].ShieldValue -= dmg_left;
				dmg_left = 0;
			} else {
				dmg_left-=shieldList [i].ShieldValue;
				shieldList [i].ShieldValue = 0;
				shieldList [i].OnBreakBehaviour ();
				breakList.Add (shieldList [i]);
			}
		}
		if (breakList.Count != 0) {
			foreach (Shield i in breakList) {
				shieldList.Remove (i);
			}
		}
		UpdateBothShield ();
		// The damage that passes is always a whole number.
		dmg.DmgValue = dmg_left;
	}

	/// <summary>
	/// 查詢是否有含有該類型的盾
	/// </summary>
	/// <returns><c>true</c>, if a shield with the tag exists, <c>false</c> otherwise.</returns>
	/// <param name="tag">Tag.</param>
	public bool IsShieldWithTagExist(TinyLightEnum.ShieldTag tag){
		foreach (Shield i in shieldList) {
			if (i.Tag == tag) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Arranges the shield list.
	/// </summary>
	private void ArrangeShieldList(){
		Shield temp = null;
		for (int i = 0; i < shieldList.Count; i++) {
			for (int j = i + 1; j < shieldList.Count; j++) {
				if (shieldList [i].ShieldEndRoundNum >= shieldList [j].ShieldEndRoundNum) {
					temp = shieldList [i];
					shieldList [i] = shieldList [j];
					shieldList [j] = temp;
					break;
				}
			}
		}
		UpdateBothShield ();
	}

	/// <summary>
	/// Returns the live list, so changes made by callers change the shields here.
	/// </summary>
	public List<Shield> GetShieldList(){
		return shieldList;
	}

	/// <summary>
	/// Gets the shield by tag.
	/// </summary>
	/// <returns>The shield by tag.</returns>
	/// <param name="shieldTag">Shield tag.</param>
	public List<Shield> GetShieldByTag(TinyLightEnum.ShieldTag shieldTag){
		List<Shield> resultFind = new List<Shield> ();
		foreach (Shield i in shieldList) {
			if (i.Tag == shieldTag) {
				resultFind.Add (i);
			}
		}
		return resultFind;
	}

	/// <summary>
	/// Updates the shield status .
	/// </summary>
	private void UpdateBothShield(){
		// Throws if no active object carries the ShieldWatcher tag.
		GameObject.FindGameObjectWithTag ("ShieldWatcher").SendMessage("UpdateBothShield");
	}
}
