/*
 * Keeps the battle HUD's buff and debuff icon rows in step with the buff manager of the player and
 * of the current monster. Each update clears a row's container of all its children. It then
 * instantiates the blank prefab loaded in Start once for each list whose count is nonzero. Each
 * copy gets the list's description as its name, an icon loaded from Resources by the list's type
 * name, and a percent label from the list's sum. Player rows are anchored to the container's right
 * edge and grow leftward, and monster rows are anchored to the left edge and grow rightward. Start
 * must run before any update so that prefab is set.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BuffDebuffWatcher : MonoBehaviour
{
    // 玩家buff總成
    public GameObject playerBuff;
    // 玩家debuff總成
    public GameObject playerDebuff;
    // 怪物buff總成
    public GameObject monsterBuff;
    // 怪物debuff總成
    public GameObject monsterDebuff;
    // 預設的空白buff
    private GameObject prefab;
    // Start is called before the first frame update
    void Start()
    {
        // The as cast leaves prefab null if nothing of GameObject type is at this Resources path,
        // and every later Instantiate depends on it.
        prefab = Resources.Load ("Prefabs/BlankBuffDebuff") as GameObject;
    }

    // 測試用
    public void TestButton()
    {
        // Grants the player a level-one HealAndCharge light grace, then drops the monster's
        // current HP to zero.
        PlayerInfoHolder.gamingPlayer.LightGraceMng.AddLightGrace (new LightGrace (TinyLightEnum.LightGraceType.HealAndCharge, TinyLightEnum.LightGraceLevel.one));
        BattleRoomFunction.monsterHolder.SetCurrHp (0);
    }

    // 更新玩家buff和debuff
    private void UpdatePlayerBuffAndDebuff()
    {
        // 清除玩家buff
        for (int i = 0; i < playerBuff.transform.childCount; ++i)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink inside
            // this loop and every old icon is reached by index. Clearing runs before instantiation
            // so the new icons are not destroyed as well.
            Destroy (playerBuff.transform.GetChild (i).gameObject);
        }

        // 產生玩家buff
        int cnt = 0;
        foreach (BuffList tmpBuffList in PlayerInfoHolder.gamingPlayer.BuffMng.BuffLists)
        {
            // Lists with a count of zero get no icon, and cnt only advances for shown icons, so
            // the row stays packed with no gaps.
            if (tmpBuffList.GetCount () != 0)
            {
                GameObject buff = Instantiate<GameObject> (prefab, playerBuff.transform);
                buff.name = tmpBuffList.PrintDescription ();
                // A list whose type name is X loads the sprite at BuffIcons/X; if no sprite is
                // there, the Image gets a null sprite.
                buff.GetComponent<Image> ().sprite = (Resources.Load ("BuffIcons/" + tmpBuffList.Type.ToString (), typeof (Sprite)) as Sprite);
                buff.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 0.5f);
                buff.GetComponent<RectTransform> ().anchorMin = new Vector2 (1, 0.5f);
                // Icons sit 20 units apart, starting 10 units in from the right edge: the first is
                // at x = -10 and the third (cnt 2) is at x = -50.
                buff.transform.localPosition = new Vector3 (-10f - 20 * cnt, 0, 0);
                // The sum is treated as a fraction and shown with one decimal, so a sum of 0.125
                // reads 12.5%.
                buff.transform.Find ("Percent").gameObject.GetComponent<TextMeshProUGUI> ().text = (tmpBuffList.GetSum () * 100f).ToString ("F1") + "%";
                ++cnt;
            }
        }

        // 清除玩家debuff
        for (int i = 0; i < playerDebuff.transform.childCount; ++i)
        {
            Destroy (playerDebuff.transform.GetChild (i).gameObject);
        }

        // 產生玩家debuff
        cnt = 0;
        // Uses the same layout as the buff row but reads DebuffLists, with sprites taken from the
        // DebuffIcons folder.
        foreach (DebuffList tmpDebuffList in PlayerInfoHolder.gamingPlayer.BuffMng.DebuffLists)
        {
            if (tmpDebuffList.GetCount () != 0)
            {
                GameObject buff = Instantiate<GameObject> (prefab, playerDebuff.transform);
                buff.name = tmpDebuffList.PrintDescription ();
                buff.GetComponent<Image> ().sprite = (Resources.Load ("DebuffIcons/" + tmpDebuffList.Type.ToString (), typeof (Sprite)) as Sprite);
                buff.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 0.5f);
                buff.GetComponent<RectTransform> ().anchorMin = new Vector2 (1, 0.5f);
                buff.transform.localPosition = new Vector3 (-10f - 20 * cnt, 0, 0);
                buff.transform.Find ("Percent").gameObject.GetComponent<TextMeshProUGUI> ().text = (tmpDebuffList.GetSum() * 100f).ToString ("F1") + "%";
                ++cnt;
            }
        }
    }

    // 更新怪物buff和debuff
    private void UpdateMonsterBuffAndDebuff()
    {
        // 清除怪物buff
        for (int i = 0; i < monsterBuff.transform.childCount; ++i)
        {
            Destroy (monsterBuff.transform.GetChild (i).gameObject);
        }

        // 產生怪物buff
        int cnt = 0;
        foreach (BuffList tmpBuffList in BattleRoomFunction.monsterHolder.BuffMng.BuffLists)
        {
            if (tmpBuffList.GetCount () != 0)
            {
                GameObject buff = Instantiate<GameObject> (prefab, monsterBuff.transform);
                buff.name = tmpBuffList.PrintDescription ();
                buff.GetComponent<Image> ().sprite = (Resources.Load ("BuffIcons/" + tmpBuffList.Type.ToString (), typeof (Sprite)) as Sprite);
                // Monster icons mirror the player's: they are anchored at the left middle and
                // placed at x = 10, 30, 50 and so on.
                buff.GetComponent<RectTransform> ().anchorMax = new Vector2 (0, 0.5f);
                buff.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 0.5f);
                buff.transform.localPosition = new Vector3 (10f + 20 * cnt, 0, 0);
                buff.transform.Find ("Percent").gameObject.GetComponent<TextMeshProUGUI> ().text = (tmpBuffList.GetSum () * 100f).ToString ("F1") + "%";
                ++cnt;
            }
        }

        // 清除怪物debuff
        for (int i = 0; i < monsterDebuff.transform.childCount; ++i)
        {
            Destroy (monsterDebuff.transform.GetChild (i).gameObject);
        }

        // 產生怪物debuff
        cnt = 0;
        foreach (DebuffList tmpDebuffList in BattleRoomFunction.monsterHolder.BuffMng.DebuffLists)
        {
            if (tmpDebuffList.GetCount () != 0)
            {
                GameObject buff = Instantiate<GameObject> (prefab, monsterDebuff.transform);
                buff.name = tmpDebuffList.PrintDescription ();
                buff.GetComponent<Image> ().sprite = (Resources.Load ("DebuffIcons/" + tmpDebuffList.Type.ToString (), typeof (Sprite)) as Sprite);
                buff.GetComponent<RectTransform> ().anchorMax = new Vector2 (0, 0.5f);
                buff.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 0.5f);
                buff.transform.localPosition = new Vector3 (10f + 20 * cnt, 0, 0);
                buff.transform.Find ("Percent").gameObject.GetComponent<TextMeshProUGUI> ().text = (tmpDebuffList.GetSum() * 100f).ToString ("F1") + "%";
                ++cnt;
            }
        }
    }
}
