/*
 * Shows the shield totals for the player and the monster. Start hides both icons and blanks both
 * labels. UpdateBothShield handles each side on its own: it shows the icon and the sum when the
 * sum is nonzero, and hides them again when it is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 盾值的監看
/// </summary>
public class ShieldWatcher : MonoBehaviour
{
    // 玩家盾值總成
    public GameObject playerShield;
    // 玩家盾值文字
    public GameObject playerShieldValue;
    // 玩家盾值圖示
    public GameObject playerShieldIcon;

    // 怪物盾值總成
    public GameObject monsterShield;
    // 怪物盾值文字
    public GameObject monsterShieldValue;
    // 怪物盾值圖示
    public GameObject monsterShieldIcon;

    // Start is called before the first frame update
    void Start()
    {
        // Both sides start hidden until an update finds a nonzero shield.
        playerShieldIcon.GetComponent<Image> ().enabled = false;
        playerShieldValue.GetComponent<TextMeshProUGUI> ().text = "";

        monsterShieldIcon.GetComponent<Image> ().enabled = false;
        monsterShieldValue.GetComponent<TextMeshProUGUI> ().text = "";
    }

    private void UpdateBothShield()
    {
        // 玩家盾值
        if (PlayerInfoHolder.gamingPlayer.ShieldMng.GetShieldSum () != 0)
        {
            playerShieldIcon.GetComponent<Image> ().enabled = true;
            playerShieldValue.GetComponent<TextMeshProUGUI> ().text = PlayerInfoHolder.gamingPlayer.ShieldMng.GetShieldSum ().ToString ();
            // Forces the container's ContentSizeFitter to resize now, so the box fits the width of
            // the new text.
            playerShield.GetComponent<ContentSizeFitter> ().SetLayoutHorizontal ();
        }
        else
        {
            // A zero sum returns this side to the hidden state that Start set up.
            playerShieldIcon.GetComponent<Image> ().enabled = false;
            playerShieldValue.GetComponent<TextMeshProUGUI> ().text = "";
        }

        // 怪物盾值
        if (BattleRoomFunction.monsterHolder.ShieldMng.GetShieldSum () != 0)
        {
            monsterShieldIcon.GetComponent<Image> ().enabled = true;
            monsterShieldValue.GetComponent<TextMeshProUGUI> ().text = BattleRoomFunction.monsterHolder.ShieldMng.GetShieldSum ().ToString ();
            monsterShield.GetComponent<ContentSizeFitter> ().SetLayoutHorizontal ();
        }
        else
        {
            monsterShieldIcon.GetComponent<Image> ().enabled = false;
            monsterShieldValue.GetComponent<TextMeshProUGUI> ().text = "";
        }
    }
}
