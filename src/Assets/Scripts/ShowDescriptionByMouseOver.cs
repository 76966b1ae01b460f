/*
 * Shows a tooltip panel while the pointer is over this object and makes it follow the pointer.
 * Start finds the shared MouseOverDes panel and hides its Background. OnMouseEnter shows the panel
 * and picks its alignment, pivot and text from this object's tag, and for status icons also from
 * the parent's name. OnMouseExit hides it again. Update only moves the panel while Background is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ShowDescriptionByMouseOver : MonoBehaviour {

	public int canvasWidth = 800;
	public int canvasHeight = 450;

	private GameObject mouseOverDes;
	private GameObject background;
	private TextMeshProUGUI descriptionText;

	private RectTransform rtc;
	private float mouseX, mouseY, rtcX, rtcY;

	void Start () {
		mouseOverDes = GameObject.Find ("MouseOverDes");
		background = mouseOverDes.transform.Find ("Background").gameObject;
		descriptionText = mouseOverDes.transform.Find ("Background/DescriptionText").gameObject.GetComponent<TextMeshProUGUI>();
		rtc = mouseOverDes.GetComponent<RectTransform> ();
		background.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (background.activeInHierarchy) {
			mouseX = Input.mousePosition.x;
			mouseY = Input.mousePosition.y;
			// Maps the pointer from screen pixels to a centred canvas position. With the default
			// width of 800, the screen centre gives 0 * 400 + 5 = 5 and the right edge gives 1 *
			// 400 + 5 = 405.
			rtcX = (2 * mouseX/Screen.width- 1) * canvasWidth/2+ 5.0f;
			rtcY = (2 * mouseY/Screen.height - 1) * canvasHeight/2;
			rtc.localPosition = new Vector3 (rtcX, rtcY, 0);
		}
	}

	public void OnMouseEnter(){
		
		background.SetActive (true);
	//技能增幅石
		if (gameObject.tag == "SkillBlock") {
			mouseOverDes.GetComponent<HorizontalLayoutGroup> ().childAlignment = TextAnchor.UpperLeft;
			rtc.pivot = new Vector2 (0f, 0f);
			int stoneindex = 0;
			// The object's name holds the stone's index. If the name doesn't parse, TryParse
			// leaves stoneindex at 0, so the first stone is described.
			int.TryParse (gameObject.name, out stoneindex);

			string des = string.Format("<size=12>{0}</size>\n\n{1}",PlayerInfoHolder.skillStoneManager.SkillStoneList[stoneindex].GetName(),PlayerInfoHolder.skillStoneManager.SkillStoneList[stoneindex].PrintDescription());
			descriptionText.text = des;
	//戰鬥buff
		} else if (gameObject.tag == "BuffIcon") {
			mouseOverDes.GetComponent<HorizontalLayoutGroup> ().childAlignment = TextAnchor.UpperLeft;
			rtc.pivot = new Vector2 (0f, 1f);
			descriptionText.text = gameObject.name;
		} else if (gameObject.tag == "StatusIcon") {
			// Monster status text uses a top-right pivot, so the panel extends left of the
			// pointer. Player status text uses a top-left pivot, so it extends right.
			if (gameObject.transform.parent.gameObject.name == "MonsterStatus") {
				mouseOverDes.GetComponent<HorizontalLayoutGroup> ().childAlignment = TextAnchor.UpperRight;
				rtc.pivot = new Vector2 (1f, 1f);
				descriptionText.text = BattleRoomFunction.monsterHolder.StatusMng.GetStatusAt (int.Parse (gameObject.name)).PrintDescription ();
			} else if (gameObject.transform.parent.gameObject.name == "PlayerStatus") {
				mouseOverDes.GetComponent<HorizontalLayoutGroup> ().childAlignment = TextAnchor.UpperLeft;
				rtc.pivot = new Vector2 (0f, 1f);
				descriptionText.text = PlayerInfoHolder.gamingPlayer.StatusMng.GetStatusAt (int.Parse (gameObject.name)).PrintDescription ();
			}
		}
	}

	public void OnMouseExit(){
		background.SetActive (false);
	}
}
