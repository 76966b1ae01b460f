/*
 * Plays a story dialogue from an XML file in StreamingAssets. ReadStory locks player movement,
 * loads the file for the current language and keeps the children of its Story root as pages. Open
 * shows page 0, ClickText advances one page per click, and after the last page it calls Close,
 * which restores movement and hides the panel. UpdateContent applies each child element of the
 * current page: Script runs a method on this object by name, Sprite sets the background, Talker1
 * and Talker2 set the speaker boxes, and Text sets the line. The text null clears or hides the
 * matching part. The private methods at the end are the targets of Script elements.
 */
using System.Xml;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoryReader : MonoBehaviour
{
    // 面板上的物件
    public GameObject backGround, talkerLeft, talkerRight, content, tip;
    // 背景圖
    private Image backGroundImage;
    // 目前閱讀位置
    private int currIndex;
    // 閱讀內容節點
    private XmlNodeList contentList;
    // 單例
    public static StoryReader story;

    // Start is called before the first frame update
    void Start()
    {
        backGroundImage = backGround.GetComponent<Image>();
        // Exposes this component through the static story field once Start has run. Before that
        // the field is null, and if there are several readers, the last one to start wins.
        story = gameObject.GetComponent<StoryReader>();
    }

    /// <summary>
    /// 設定故事的內容
    /// </summary>
    public void ReadStory(string fileName)
    {
        // 找到玩家，禁用走路功能
        // 玩家
        GameObject player = GameObject.Find("Player");
        if(player != null)
        {
            // A scene without a Player object skips this step, but a Player must carry Movement2D
            // or the access throws.
            player.GetComponent<Movement2D>().enabled = false;
        }

        // 所在路徑，還有目前的語系
        string path = string.Format ("{0}/StoryData/{1}/{2}", Application.streamingAssetsPath, PlayerInfoHolder.localization.CurrentLanguage.ToString (), fileName);
        
        // 確認檔案是否存在
        if (File.Exists (path))
        {
            // SelectSingleNode("Story") must find the root element; with no Story root it returns
            // null and reading ChildNodes throws.
            XmlDocument xmlDoc = new XmlDocument ();
            // 讀取資訊到xmlDoc
            xmlDoc.Load (path);
            // 找到開頭是Story的節點
            XmlNode storyNode = xmlDoc.SelectSingleNode ("Story");
            // 設定讀取內容節點
            contentList = storyNode.ChildNodes;

            // 打開視窗
            Open ();
        }
    }

    // 開始閱讀
    private void Open()
    {
        // Open starts from the first page, so the file needs at least one page.
        currIndex = 0;
        UpdateContent ();
        // The panel is shown after UpdateContent runs. A Script on the first page that hides the
        // panel, such as AskForName, is therefore undone here, while on later pages the panel
        // stays hidden.
        backGround.SetActive (true);

        // 如果順序是最後就把提示箭頭藏起來
        if(currIndex == contentList.Count - 1)
        {
            tip.SetActive (false);
        }
        else
        {
            tip.SetActive (true);
        }
    }

    // 點擊文本
    public void ClickText()
    {
        // 還不到閱讀結尾的話
        if(currIndex != contentList.Count - 1)
        {
            ++currIndex;    // 前往下一個節點
            // With three pages, the first click goes from 0 to 1 with the arrow shown, the second
            // goes from 1 to 2 with the arrow hidden, and the next click closes the panel.
            UpdateContent ();
            // 如果順序是最後就把提示箭頭藏起來
            if(currIndex == contentList.Count -1)
            {
                tip.SetActive (false);
            }
            else
            {
                tip.SetActive (true);
            }
        }
        else
        {
            // 關閉面板
            Close ();
        }
    }

    // 按照目前的順序，更新所有文本內容
    private void UpdateContent()
    {
        // 讀取xml紀錄的選項
        XmlNodeList nodeList = contentList[currIndex].ChildNodes;
        // 將所有選項更新到內容
        foreach (XmlNode node in nodeList)
        {
            // 加載指定的Script
            if(node.Name == "Script")
            {
                // SendMessage calls the named method on every script on this GameObject, private
                // ones included; if no script has a receiver, Unity logs an error.
                gameObject.SendMessage (node.InnerText);
            }
            // 背景
            else if(node.Name == "Sprite")
            {
                // 如果是null代表要清除目前图片
                if (node.InnerText == "null")
                {
                    // Alpha 0 hides the background while keeping its old sprite, and the next real
                    // sprite restores full alpha.
                    backGroundImage.color = new Color (1, 1, 1, 0);
                }
                else
                {
                    backGroundImage.sprite = Resources.Load ("StoryBG/" + node.InnerText, typeof (Sprite)) as Sprite;
                    backGroundImage.color = new Color (1, 1, 1, 1);
                }
            }
            // 發言者左(通常是玩家)
            else if(node.Name == "Talker1")
            {
                // 如果內容是null，就關閉文本框
                if (node.InnerText == "null")
                {
                    talkerLeft.SetActive (false);
                }
                else
                {
                    // 如果是player，就改成玩家名稱
                    if(node.InnerText == "player")
                    {
                        // The word player stands for the player's saved name.
                        talkerLeft.GetComponentInChildren<TextMeshProUGUI> ().text = PlayerInfoHolder.playerInfo.PlayerName;
                        talkerLeft.SetActive (true);
                    }
                    else
                    {
                        talkerLeft.GetComponentInChildren<TextMeshProUGUI> ().text = node.InnerText;
                        talkerLeft.SetActive (true);
                    }
                }
            }
            // 發言者右(通常是NPC)
            else if(node.Name == "Talker2")
            {
                // 如果內容是null，就關閉文本框
                if (node.InnerText == "null")
                {
                    talkerRight.SetActive (false);
                }
                else
                {
                    talkerRight.GetComponentInChildren<TextMeshProUGUI> ().text = node.InnerText;
                    talkerRight.SetActive (true);
                }
            }
            // 內容
            else if(node.Name == "Text")
            {
                // 當內容是null時，取消顯示
                if(node.InnerText == "null")
                {
                    content.GetComponentInChildren<TextMeshProUGUI> ().text = "";
                }
                else
                {
                    content.GetComponentInChildren<TextMeshProUGUI> ().text = node.InnerText;
                }
            }
        }
    }

    // 關閉面板
    public void Close()
    {
        // 找到玩企，開放走路功能
        GameObject player = GameObject.Find ("Player");
        if (player != null)
        {
            player.GetComponent<Movement2D> ().enabled = true;
        }

        backGround.SetActive (false);
        // Dropping the pages means ReadStory must run again before the next ClickText.
        contentList = null;
    }

    // 在劇情結點，玩家應該要輸入名字
    private void AskForName()
    {
        backGround.SetActive (false);
        // Looks for the name prompt only among this object's own children.
        GameObject go_askForName = (gameObject.transform.Find ("AskForName")).gameObject;
        if (go_askForName != null)
        {
            go_askForName.SetActive (true);
        }
    }

    // 在劇情結點，拿燈籠
    private void TakeLamp()
    {
        // GameObject.Find matches only an active object named Lamp, which then receives Take.
        GameObject lamp = GameObject.Find ("Lamp");
        if(lamp != null)
        {
            lamp.SendMessage ("Take");
        }
    }

    // 教學提示1
    private void Tutorial1()
    {
        backGround.SetActive (false);
        // The tutorial panel is found as a child of a Settings object, which must be active in the
        // scene.
        GameObject go_tutorial1 = (GameObject.Find ("Settings").transform.Find ("Tutorial1")).gameObject;
        if (go_tutorial1 != null)
        {
            go_tutorial1.SetActive (true);
        }
    }
}
