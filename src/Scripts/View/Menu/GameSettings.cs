/*
 * Drives the language settings panel. OnEnable copies the current language as the pending choice
 * and ticks the toggle whose object name matches it. ClickLanguageToggle reads the ticked toggle
 * back into the pending choice. ClickConfirmButton applies the choice only if it differs, then
 * closes the panel, and the quit button only opens a confirmation box.
 */
using UnityEngine;
using UnityEngine.UI;
using static TinyLightEnum;
using static ConfirmAndMessage;


public class GameSettings : MonoBehaviour
{
    public GameObject[] languageToggleList;
    public GameObject confirmButton;
    LocalLanguage selectingLanguageOption;
    /// <summary>
    /// 菜单激活
    /// </summary>
    void OnEnable()
    {
        //选择语言
        selectingLanguageOption = PlayerInfoHolder.localization.CurrentLanguage;
        foreach (var switchLanguageToggle in this.languageToggleList)
        {
            if (switchLanguageToggle.name == PlayerInfoHolder.localization.CurrentLanguage.ToString())
            {
                switchLanguageToggle.GetComponent<Toggle>().isOn = true;
                break;
            }
        }
    }
    /// <summary>
    /// 绑定到Toggle控件Event+OnValueChange事件
    /// </summary>
    public void ClickLanguageToggle()
    {
        foreach (var switchLanguageToggle in languageToggleList)
        {
            if (switchLanguageToggle.GetComponent<Toggle>().isOn)
            {
                // Toggle object names must match LocalLanguage member names exactly, because
                // Enum.Parse throws on any other name.
                selectingLanguageOption = System.Enum.Parse<LocalLanguage>(switchLanguageToggle.name);
                break;
            }
        }
    }
    /// <summary>
    /// 绑定到确认按钮
    /// </summary>
    public void ClickConfirmButton()
    {
        // Skips the swap when the chosen language is already current.
        if (selectingLanguageOption != PlayerInfoHolder.localization.CurrentLanguage)
        {
            PlayerInfoHolder.localization.SwapLanguage(selectingLanguageOption);
        }
        ClickCloseButton();
    }
    /// <summary>
    /// 绑定到关闭按钮，及确认按钮复用
    /// </summary>
    public void ClickCloseButton()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 绑定到退出游戏按钮
    /// </summary>
    public void ClickSwitch()
    {
        //双击保险
        CfmMsg.ConfirmBox(PlayerInfoHolder.localization.GetContentString(ContentLocalKey.QuitGameDoubleCheck), ConfirmButtonEvents.QuitGame);
    }
}
