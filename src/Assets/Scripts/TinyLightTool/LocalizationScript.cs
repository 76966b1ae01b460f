/*
 * Fills this object's TextMeshProUGUI with the UI string whose UILocalKey matches the object's
 * name, in PlayerInfoHolder.localization's current language. Running on every enable as well as in
 * Start means text that was hidden during a language swap is refreshed when shown.
 */
using System;
using static TinyLightEnum;
using TMPro;
using UnityEngine;

public class LocalizationScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        TextMeshProUGUI textMesh                        = null;
        // Objects without the component are left alone, but a name that is not a UILocalKey makes
        // Enum.Parse throw.
        if(gameObject.TryGetComponent<TextMeshProUGUI>(out textMesh)) {
            textMesh.text                               = PlayerInfoHolder.localization.GetUIString(Enum.Parse<UILocalKey>(gameObject.name));
        }
    }

    /// <summary>
    /// On first activation Unity calls OnEnable before Start, so the text is set twice; later
    /// re-enables run only this method.
    /// </summary>
    void OnEnable()
    {
        TextMeshProUGUI textMesh                        = null;
        if(gameObject.TryGetComponent<TextMeshProUGUI>(out textMesh)) {
            textMesh.text                               = PlayerInfoHolder.localization.GetUIString(Enum.Parse<UILocalKey>(gameObject.name));
        }
    }
}
