/*
 * Rebuilds the scrolling list of the player's light graces. It clears the content object's
 * children, then creates one display-only tile per grace from the BlankLightGrace prefab and fills
 * in its name, level and description.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LightGraceDetails : MonoBehaviour
{
    public GameObject viewportContent;

    public void RefreshLightGraceDetails()
    {
        GameObject tileTemplate = Resources.Load("Prefabs/BlankLightGrace") as GameObject;           

        if (viewportContent.transform.childCount != 0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every index stays valid.
            for (int i = 0; i < viewportContent.transform.childCount; i++)
            {
                Destroy(viewportContent.transform.GetChild(i).gameObject);
            }
        }

        List<LightGrace> graceList = PlayerInfoHolder.gamingPlayer.LightGraceMng.GetLightGraceList();
        foreach (var grace in graceList)
        {
            GameObject tile = Instantiate(tileTemplate, viewportContent.transform);
            tile.GetComponent<Button>().interactable = false;
            tile.name = graceList.IndexOf(grace).ToString();

            tile.transform.Find("NameLevelTip/NameAndLevel").gameObject.GetComponent<TextMeshProUGUI>().text = $"{grace.GetName()} - {grace.GetLevel()}";
            tile.transform.Find("NameLevelTip/Tip").gameObject.GetComponent<TextMeshProUGUI>().text = "";
            tile.transform.Find("Description").gameObject.GetComponent<TextMeshProUGUI>().text = grace.PrintDescription();

            // Fits the description first and then the tile, so the tile's height includes the
            // resized description.
            tile.transform.Find("Description").gameObject.GetComponent<ContentSizeFitter>().SetLayoutVertical();
            tile.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        }
    }
}
