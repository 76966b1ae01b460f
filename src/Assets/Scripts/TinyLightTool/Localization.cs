/*
 * Loads localized text for UI, content and combat keys from three XML files under StreamingAssets,
 * and serves it in the current language. The constructor, reached via GetInstance, fills all three
 * tables before calling SwapLanguage, so the first refresh can find text. Each table maps an enum
 * key to a list of (language, text) pairs, and the Get*String methods return the pair matching
 * CurrentLanguage or a fixed not-found string. SwapLanguage changes the language and rewrites text
 * already on screen, along with some Map-scene content.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using static TinyLightEnum;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Localization {
    // Components
    private Dictionary<UILocalKey, List<KeyValuePair<LocalLanguage, string>>>         uiLocalData;
    private Dictionary<ContentLocalKey, List<KeyValuePair<LocalLanguage, string>>>    contentLocalData;
    private Dictionary<CombatLocalKey, List<KeyValuePair<LocalLanguage, string>>>     combatLocalData;
    private LocalLanguage                                                              currentLanguage;
    /// <summary>
    /// Setting this only affects later lookups; SwapLanguage is what also refreshes the text
    /// already on screen.
    /// </summary>
    public LocalLanguage CurrentLanguage { get => currentLanguage; set => currentLanguage = value; }

    private Localization(LocalLanguage defaultLanguage)
    {
        // key:     LocalKey
        // value:   { (language, text) }
        uiLocalData                                     = new Dictionary<UILocalKey, List<KeyValuePair<LocalLanguage, string>>>();
        contentLocalData                                = new Dictionary<ContentLocalKey, List<KeyValuePair<LocalLanguage, string>>>();
        combatLocalData                                 = new Dictionary<CombatLocalKey, List<KeyValuePair<LocalLanguage, string>>>();
        LoadLocalizationData();
        
        currentLanguage                                 = defaultLanguage;
        SwapLanguage(currentLanguage);
    }

    // 读取文本数据
    private void LoadLocalizationData()
    {
        // UILocalization
        string path                                     = Application.streamingAssetsPath + "/LocalizationData/UILocalization.xml";
        if(System.IO.File.Exists(path)) {
            System.Xml.XmlDocument doc                  = new System.Xml.XmlDocument();
            doc.XmlResolver                             = null;
            doc.Load(path);
            System.Xml.XmlNode local                    = doc.SelectSingleNode("Local");

            foreach(System.Xml.XmlNode uiKey in local.ChildNodes) {
                UILocalKey key                          = Enum.Parse<UILocalKey>(uiKey.Name);
                List<KeyValuePair<LocalLanguage, string>> textList
                                                        = new List<KeyValuePair<LocalLanguage, string>>();
                foreach(System.Xml.XmlNode language in uiKey) {
                    KeyValuePair<LocalLanguage, string> text
                        = new KeyValuePair<LocalLanguage, string>(Enum.Parse<LocalLanguage>(language.Name), language.InnerText);
                    textList.Add(text);
                }
                uiLocalData.Add(key, textList);
            }
        }


        // ContentLocalization
        path                                            = Application.streamingAssetsPath + "/LocalizationData/ContentLocalization.xml";
        if(System.IO.File.Exists(path)) {
            System.Xml.XmlDocument doc                  = new System.Xml.XmlDocument();
            doc.XmlResolver                             = null;
            doc.Load(path);
            System.Xml.XmlNode local                    = doc.SelectSingleNode("Local");

            foreach(System.Xml.XmlNode contentKey in local.ChildNodes) {
                ContentLocalKey key                     = Enum.Parse<ContentLocalKey>(contentKey.Name);
                List<KeyValuePair<LocalLanguage, string>> textList
                                                        = new List<KeyValuePair<LocalLanguage, string>>();
                foreach(System.Xml.XmlNode language in contentKey) {
                    KeyValuePair<LocalLanguage, string> text
                        = new KeyValuePair<LocalLanguage, string>(Enum.Parse<LocalLanguage>(language.Name), language.InnerText);
                    textList.Add(text);
                }
                contentLocalData.Add(key, textList);
            }
        }


        // CombatLocalization
        path                                            = Application.streamingAssetsPath + "/LocalizationData/CombatLocalization.xml";
        if(System.IO.File.Exists(path)) {
            System.Xml.XmlDocument doc                  = new System.Xml.XmlDocument();
            doc.XmlResolver                             = null;
            doc.Load(path);
            System.Xml.XmlNode local                    = doc.SelectSingleNode("Local");

            foreach(System.Xml.XmlNode combatKey in local.ChildNodes) {
                CombatLocalKey key     = Enum.Parse<CombatLocalKey>(combatKey.Name);
                List<KeyValuePair<LocalLanguage, string>> textList
                                                        = new List<KeyValuePair<LocalLanguage, string>>();
                foreach(System.Xml.XmlNode language in combatKey) {
                    KeyValuePair<LocalLanguage, string> text
                        = new KeyValuePair<LocalLanguage, string>(Enum.Parse<LocalLanguage>(language.Name), language.InnerText);
                    textList.Add(text);
                }
                combatLocalData.Add(key, textList);
            }
        }
    }

    // 交换语言时，对所有已生成的文本进行&部分游戏内容更新
    public void SwapLanguage(LocalLanguage language)
    {   
        currentLanguage                                 = language;

        // Update UI Localization
        GameObject[] localizations                      = GameObject.FindGameObjectsWithTag("Localization");
        foreach(GameObject textObject in localizations) {
            TextMeshProUGUI text                        = textObject.GetComponent<TextMeshProUGUI>();
            text.text                                   = GetUIString(Enum.Parse<UILocalKey>(textObject.name));
        }
        // In the Map scene, the boss name and both buff watchers update only while a monster is
        // held. The room checks read gamingPlayer.CurrRoom directly, so it must be set.
        if(SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Map")) {
            // Update Boss Name
            if(BattleRoomFunction.monsterHolder != null) {
                TextMeshProUGUI bossName                = GameObject.Find("BattleRoom/Panel/MonsterNameText").GetComponent<TextMeshProUGUI>();
                bossName.text                           = BattleRoomFunction.monsterHolder.CurrentMonster.GetMonsterName();
                GameObject.FindGameObjectWithTag("BuffDebuffWatcher").SendMessage("UpdateMonsterBuffAndDebuff");
                GameObject.FindGameObjectWithTag("BuffDebuffWatcher").SendMessage("UpdatePlayerBuffAndDebuff");
            }
            // Update SpecialRoom Text
            if(PlayerInfoHolder.gamingPlayer.CurrRoom.Type == RoomType.Special) {
                GameObject.Find("SpecialRoom").GetComponent<SpecialRoomFunction>().Refresh();
                GameObject.Find("SpecialRoom").GetComponent<SpecialRoomFunction>().ClickFog();
            }
            // Update SpringRoom Text
            if(PlayerInfoHolder.gamingPlayer.CurrRoom.Type == RoomType.Spring) {
                GameObject.Find("SpringRoom").GetComponent<SpringRoomFunction>().SpringRoomInitialize();
            }
        }
    }

    // 获得指定文本
    ///  当找不到文本时返回一个统一的代指字符串
    /* UI */
    public string GetUIString(UILocalKey key)
    {
        // Checks every entry for the key and then returns the first pair in the current language.
        // A key that has no text in that language falls through to the placeholder.
        foreach(KeyValuePair<UILocalKey, List<KeyValuePair<LocalLanguage, string>>> line in uiLocalData) {
            if(line.Key == key) {
                foreach(KeyValuePair<LocalLanguage, string> text in line.Value) {
                    if(text.Key == CurrentLanguage) {
                        return text.Value;
                    }
                }
            }
        }
        // Each table has its own placeholder, so a visible one shows which file lacks the text.
        return "LocalUIStringNotFound";
    }
    /* Content */
    public string GetContentString(ContentLocalKey key)
    {
        foreach(KeyValuePair<ContentLocalKey, List<KeyValuePair<LocalLanguage, string>>> line in contentLocalData) {
            if(line.Key == key) {
                foreach(KeyValuePair<LocalLanguage, string> text in line.Value) {
                    if(text.Key == CurrentLanguage) {
                        return text.Value;
                    }
                }
            }
        }
        return "LocalContentStringNotFound";
    }
    /* Combat */
    public string GetCombatString(CombatLocalKey key)
    {
        foreach(KeyValuePair<CombatLocalKey, List<KeyValuePair<LocalLanguage, string>>> line in combatLocalData) {
            if(line.Key == key) {
                foreach(KeyValuePair<LocalLanguage, string> text in line.Value) {
                    if(text.Key == CurrentLanguage) {
                        return text.Value;
                    }
                }
            }
        }
        return "LocalCombatStringNotFound";
    }

    // 工厂方法
    public static Localization GetInstance(LocalLanguage defaultLanguage)
    {
        // Each call builds a new instance and rereads all three files.
        return new Localization(defaultLanguage);
    }
}
