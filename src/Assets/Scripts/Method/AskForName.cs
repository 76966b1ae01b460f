/*
 * Stores a non-empty name typed into the linked TextMeshPro input field as the player's name,
 * hides this prompt and starts the next story file; empty input gets a localized warning.
 */
using UnityEngine;
using TMPro;
using static TinyLightEnum;

public class AskForName : MonoBehaviour
{
    public GameObject inputField;

    public void ClickConfirm()
    {
        string chosenName = inputField.GetComponent<TMP_InputField>().text;
        if(chosenName != "")
        {
            PlayerInfoHolder.playerInfo.PlayerName = chosenName;
            gameObject.SetActive(false);
            StoryReader.story.ReadStory("GoWalkAround.xml");
        }
        else
            ConfirmAndMessage.CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(ContentLocalKey.Start_InvalidName),MessageButtonEvents.Default);
    }
}
