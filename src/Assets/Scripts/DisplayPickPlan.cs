/*
 * Fills a pick-plan panel from a LightGracePickPlan. It sets the title, clears the old entries,
 * then builds one BlankLightGrace prefab instance per light grace with its name, level, an
 * ownership tip and a description, and finally shows the panel. Layout is forced on each entry and
 * then on the list, so the sized content is ready before the panel turns active.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DisplayPickPlan : MonoBehaviour
{
    public GameObject panel;
    public GameObject title;
    public GameObject lightGraceList;

    private void Display(LightGracePickPlan pickPlan)
    {
        title.GetComponent<TextMeshProUGUI>().text = pickPlan.PlanTitle;

        // ClearAllChildren
        if (lightGraceList.transform.childCount != 0)
        {
            // Destroy only takes effect at the end of the frame, so childCount stays fixed while
            // this loop runs and every old child gets marked.
            for (int i = 0; i < lightGraceList.transform.childCount; i++)
                Destroy(lightGraceList.transform.GetChild(i).gameObject);
        }

        GameObject blankLightGrace = Resources.Load("Prefabs/BlankLightGrace") as GameObject;
        foreach (LightGrace lg in pickPlan.LightGraceList)
        {
            GameObject obj = Instantiate(blankLightGrace, lightGraceList.transform);
            // The entry is named after the index of the first matching light grace in the list.
            obj.name = pickPlan.LightGraceList.IndexOf(lg).ToString();

            obj.transform.Find("NameLevelTip/NameAndLevel").gameObject.GetComponent<TextMeshProUGUI>().text = string.Format("{0} - {1}", lg.GetName(), lg.GetLevel());
            if (PlayerInfoHolder.gamingPlayer.LightGraceMng.IsLightGraceExist(lg.GetLightGraceType()))
                obj.transform.Find("NameLevelTip/Tip").gameObject.GetComponent<TextMeshProUGUI>().text = string.Format(PlayerInfoHolder.localization.GetContentString(TinyLightEnum.ContentLocalKey.LightGrace_Exist), PlayerInfoHolder.gamingPlayer.LightGraceMng.GetLightGrace(lg.GetLightGraceType()).GetLevel());
            else
                obj.transform.Find("NameLevelTip/Tip").gameObject.GetComponent<TextMeshProUGUI>().text = "";

            obj.transform.Find("Description").gameObject.GetComponent<TextMeshProUGUI>().text = lg.PrintDescription();
            obj.transform.Find("Description").gameObject.GetComponent<ContentSizeFitter>().SetLayoutVertical();
            obj.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        }
        lightGraceList.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        panel.SetActive(true);
    }
}
