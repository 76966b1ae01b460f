/*
 * Lets the player pick up the lamp with TakeLamp, drag it with the mouse during their round, and
 * spend light energy on whatever its trigger collider overlaps when left-clicking. The overlapped
 * object's name, stored by the trigger callbacks, picks the action: names 0 to 3 charge a skill
 * stone, PlayerCharacter heals and Monster lowers the shadow bar. Right click puts the lamp back
 * at its starting spot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TinyLightEnum;

public class DragLamp : MonoBehaviour
{
    /// <summary>
    /// Used to map screen pixels to canvas-local coordinates, so they must match the size of the
    /// canvas the lamp sits in.
    /// </summary>
    public int canvasWidth = 800; // Canvas的宽高
    public int canvasHeight = 450;
    /// <summary>
    /// Name of the collider the lamp overlaps, or empty when none; the left click switches on it.
    /// </summary>
    private string touchingObject = "";
    private Animator animator;
    private RectTransform rtc;

    private bool mouseTaking;
    private Vector3 defPosition;
    private float mouseX;
    private float mouseY;
    private float rtcX;
    private float rtcY;

    private void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
        rtc = this.gameObject.GetComponent<RectTransform>();
        defPosition = rtc.localPosition;
    }

    private void Update()
    {
        if (PlayerInfoHolder.gamingPlayer == null) return;

        if (PlayerInfoHolder.gamingPlayer.IsInPlayerRound && mouseTaking)
        {
            mouseX = Input.mousePosition.x;
            mouseY = Input.mousePosition.y;

            // Maps the mouse to a position measured from the parent's centre; e.g. with a 1600 px
            // wide screen and mouse x 1200, (2*1200/1600 - 1) * 800 / 2 gives 200.
            rtcX = ((2 * mouseX / Screen.width) - 1) * canvasWidth / 2;
            rtcY = ((2 * mouseY / Screen.height) - 1) * canvasHeight / 2;
            rtc.localPosition = new Vector3(rtcX, rtcY, 0);
        }

        if (mouseTaking)
        {
            // Checked before the left click, so pressing both buttons in one frame only puts the
            // lamp back.
            if (Input.GetMouseButtonDown(1))
            { // 鼠标右键可以放回去
                mouseTaking = false;
                rtc.localPosition = defPosition;
                return;
            }

            // The lamp stays held after a use, so it can be used again until right clicked; this
            // branch does not check whose round it is.
            if (Input.GetMouseButtonDown(0))
            {

                // Goes ahead when current light energy is at least the cost; the energy itself is
                // taken inside the handlers, and names not listed do nothing and show no message.
                if ((PlayerInfoHolder.gamingPlayer.CurrLightValue < PlayerInfoHolder.gamingPlayer.GetCurrLVConsume()) == false)
                {
                    switch (touchingObject)
                    {
                        case "0":
                        case "1":
                        case "2":
                        case "3":
                            ChargeSkill();
                            break;
                        case "PlayerCharacter":
                            HealPlayer();
                            break;
                        case "Monster":
                            ReduceShadowBar();
                            break;
                    }


                }
                else
                {
                    BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.LightValue_NotEnough));
                }
            }
        }
    }
    private void ReduceShadowBar()
    {

        // While the monster carries any MB shield, the cut is refused with a message and no energy
        // is spent.
        if (BattleRoomFunction.monsterHolder.ShieldMng.GetShieldByTag(ShieldTag.MB).Count != 0) // 确认Boss身上有没有光盾
        {
            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.MB_Starlight_SV));
            return;
        }
        // The shadow value is clamped at 0 but the full cost is still paid; e.g. shadow 3 with a
        // cut of 5 ends at 0.
        float revalue = PlayerInfoHolder.gamingPlayer.GetCurrShadowCutSpeed();
        if ((BattleRoomFunction.monsterHolder.CurrShadowValue - revalue) < 0)
        {
            BattleRoomFunction.monsterHolder.SetCurrShadowValue(0);

        }
        else
        {
            BattleRoomFunction.monsterHolder.SetCurrShadowValue(BattleRoomFunction.monsterHolder.CurrShadowValue - revalue);
        }
        PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue - PlayerInfoHolder.gamingPlayer.GetCurrLVConsume());

        // 光蚀，使用光之灵的降低光影条同时扣除额外生命值
        if (BattleRoomFunction.monsterHolder.StatusMng.IsStatusExisting(StatusType.SE_Engraver)) // 光蚀
        {
            // Uses the full cut rather than the clamped amount, so a cut of 5 deals 25 true
            // damage, with no crit roll.
            BattleRoomFunction.monsterHolder.ReceiveDamage(new Damage(DamageSource.Other, DamageType.True, false, revalue * 5));
        }
    }

    private void HealPlayer()
    {
        bool freeHeal = false;
        // Under Mushroom, a roll against a chance set by the light level (1: 0.5, 2: 0.65, 3: 0.8)
        // can make the heal cost nothing and uses one point of the status.
        if (PlayerInfoHolder.gamingPlayer.StatusMng.IsStatusExisting(StatusType.Mushroom)) // 树荫下的玩家有概率不扣除光之能量
        {
            float roll = UnityEngine.Random.Range(0f, 1f);
            int num = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(StatusType.Mushroom).IntParameter;
            float freeHealChance = 0;
            switch (PlayerInfoHolder.gamingPlayer.CurrLVLevel)
            {
                case 1:
                    freeHealChance = 0.5f;
                    break;
                case 2:
                    freeHealChance = 0.65f;
                    break;
                case 3:
                    freeHealChance = 0.8f;
                    break;

            }
            if (roll <= freeHealChance)
            {
                PlayerInfoHolder.gamingPlayer.StatusMng.GetStatus(StatusType.Mushroom).SetIntParameter(num - 1);
                freeHeal = true;
            }

        }

        // E.g. max HP 100 and heal speed 0.15 give 15; the ceiling rounds any fraction up.
        int healvalue = Mathf.CeilToInt(PlayerInfoHolder.gamingPlayer.GetMaxHp() * PlayerInfoHolder.gamingPlayer.GetCurrHealSpeed());
        
        if (PlayerInfoHolder.gamingPlayer.CurrHp == PlayerInfoHolder.gamingPlayer.GetMaxHp())
        {            
                healvalue = 0;
            BattleRoomFunction.console.Write(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Heal_No));
            return;
        }
        if (PlayerInfoHolder.gamingPlayer.CurrHp + healvalue <= PlayerInfoHolder.gamingPlayer.GetMaxHp()) // 不会回血溢出
        {       

            PlayerInfoHolder.gamingPlayer.SetCurrHp(PlayerInfoHolder.gamingPlayer.CurrHp + healvalue);

            if (!freeHeal) PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue - PlayerInfoHolder.gamingPlayer.GetCurrLVConsume());
        }
        else if (PlayerInfoHolder.gamingPlayer.CurrHp + healvalue > PlayerInfoHolder.gamingPlayer.GetMaxHp()) // 会回血溢出
        {
            float cvalue = PlayerInfoHolder.gamingPlayer.GetCurrLVConsume(); // 应当扣除的光之能量
            // Refunds the cost share of the wasted heal, rounded to two decimals; e.g. HP 95 of
            // 100, heal 15, cost 10: overflow 10, refund 10/15*10 = 6.67, so the net cost is 3.33.
            float overRestore = float.Parse(((float)(PlayerInfoHolder.gamingPlayer.CurrHp + healvalue - PlayerInfoHolder.gamingPlayer.GetMaxHp())
                / healvalue * cvalue).ToString("F2")); // 返还的光之能量
            // From here healvalue is the HP actually restored, which the grace below scales; a
            // free heal gets no refund or message.
            healvalue = PlayerInfoHolder.gamingPlayer.GetMaxHp() - PlayerInfoHolder.gamingPlayer.CurrHp; // 治疗的实际值

            PlayerInfoHolder.gamingPlayer.SetCurrHp(PlayerInfoHolder.gamingPlayer.GetMaxHp());

            if (!freeHeal)
            {
                PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue - PlayerInfoHolder.gamingPlayer.GetCurrLVConsume());
                PlayerInfoHolder.gamingPlayer.SetCurrLightValue(PlayerInfoHolder.gamingPlayer.CurrLightValue + overRestore);
                BattleRoomFunction.console.Write(string.Format(PlayerInfoHolder.localization.GetCombatString(CombatLocalKey.Heal_Over), overRestore));
            }

        }

        if (PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(LightGraceType.HealAndCharge))
        {

            float chargeValue = healvalue * PlayerInfoHolder.gamingPlayer.LightGraceMng.TryGetCoe1(LightGraceType.HealAndCharge);
            // The int Range excludes its upper bound, so one of stones 0, 1 and 2 is picked at
            // random and charged by healed HP times the grace coefficient.
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    PlayerInfoHolder.skillStoneManager.ChargeSkillStone(0, chargeValue, true);
                    break;
                case 1:
                    PlayerInfoHolder.skillStoneManager.ChargeSkillStone(1, chargeValue, true);
                    break;
                case 2:
                    PlayerInfoHolder.skillStoneManager.ChargeSkillStone(2, chargeValue, true);
                    break;
            }
        }
    }

    private void ChargeSkill()
    {
        // Charges the stone whose index matches the overlapped name by the current charge speed.
        float chargeValue = PlayerInfoHolder.gamingPlayer.GetCurrSkillChargeSpeed();
        switch (touchingObject)
        {
            case "0":
                PlayerInfoHolder.skillStoneManager.ChargeSkillStone(0, chargeValue, false);
                break;
            case "1":
                PlayerInfoHolder.skillStoneManager.ChargeSkillStone(1, chargeValue, false);
                break;

            case "2":
                PlayerInfoHolder.skillStoneManager.ChargeSkillStone(2, chargeValue, false);
                break;
        }
    }

    /// <summary>
    /// Called every physics step while overlapping, so with several colliders the name is whichever
    /// reported last.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        touchingObject = collision.transform.name;
    }
    /// <summary>
    /// Leaving any collider clears the name, even if another one still overlaps.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        touchingObject = "";
    }

    private void OnMouseEnter()
    {
        animator.SetBool("isMouseOver", true);

    }
    private void OnMouseExit()
    {
        animator.SetBool("isMouseOver", false);

    }

    public void TakeLamp()
    {
        // Pickup only starts during the player's round; once held, Update moves the lamp and
        // handles clicks.
        if (PlayerInfoHolder.gamingPlayer.IsInPlayerRound == false) return;
        mouseTaking = true;
    }

}
