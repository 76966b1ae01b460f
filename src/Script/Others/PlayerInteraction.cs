/*
 * Shows an F key prompt when the player touches the Lamp or Cave trigger, and runs that object's
 * action when F is pressed while touching. Enter stores the collider and picks the icon, Update
 * polls it, and exit clears both.
 */
using UnityEngine;
using UnityEngine.UI;
using static ConfirmAndMessage;
using static TinyLightEnum;
public class PlayerInteraction : MonoBehaviour
{
    private Image img;
    private Collider2D touching;
    /// <summary>
    /// Index 1 is the Lamp icon and index 0 the Cave icon, so at least two sprites are needed.
    /// </summary>
    public Sprite[] FKeyTypes;
    private void Start()
    {
        img = GameObject.Find("PlayerInteraction").GetComponent<Image>();
        img.enabled = false;
    }

    private void Update()
    {
        if (touching != null) Interact(touching);
    }

    private void Interact(Collider2D collision)
    {
        // Interact runs every frame while touching but acts only on the frame F goes down.
        if (!Input.GetKeyDown(KeyCode.F)) return;

        switch (collision.transform.name)
        {
            case "Lamp":
                {
                    StoryReader.story.ReadStory("GetLamp.xml");
                    break;
                }
            case "Cave":
                {
                    // Without the lamp taken, the cave only shows a message.
                    if (PlayerInfoHolder.playerInfo.HasTakenLamp)
                        CfmMsg.ConfirmBox(PlayerInfoHolder.localization.GetContentString(ContentLocalKey.Start_ConfirmEnterCave), ConfirmButtonEvents.EnterCave);
                    else
                        CfmMsg.MessageBox(PlayerInfoHolder.localization.GetContentString(ContentLocalKey.Start_DontHaveLantern), MessageButtonEvents.Default);
                    break;
                }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        touching = collision;
        switch (collision.transform.name)
        {

            case "Lamp":
                {
                    img.enabled = true;
                    img.sprite = FKeyTypes[1];
                    break;
                }
            case "Cave":
                {
                    img.enabled = true;
                    img.sprite = FKeyTypes[0];
                    break;
                }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any exit clears the target, even if another trigger still overlaps.
        touching = null;
        img.enabled = false;
    }
}
