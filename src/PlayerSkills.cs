/*
 * Forwards a skill button click to the skill stone manager, passing this GameObject's name as the
 * stone's list index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerSkills : MonoBehaviour
{
    public void ClickSkillStoneButton()
    {
        PlayerInfoHolder.skillStoneManager.UseSkillStone(gameObject.name);
    }
}
