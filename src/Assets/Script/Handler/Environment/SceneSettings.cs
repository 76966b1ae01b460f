/*
 * Opens the Panel child of the object tagged Settings, either when Escape is pressed or through
 * the public button handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneSettings : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OpenSettingsPanel();
        }
    }

    public void ClickButton()
    {
        OpenSettingsPanel();
    }

    private void OpenSettingsPanel()
    {
        GameObject.FindGameObjectWithTag("Settings").transform.Find("Panel").gameObject.SetActive(true);
    }
}
