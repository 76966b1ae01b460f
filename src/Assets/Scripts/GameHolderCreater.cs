/*
 * When this component awakes, it keeps the PlayerInfoHolder object and the objects tagged
 * Settings, ConfirmAndMessage and StoryReader alive across scene loads.
 */
using UnityEngine;

public class GameHolderCreater : MonoBehaviour
{
    public static bool isNewPlayer = true;

    private void Awake()
    {
        DontDestroyOnLoad(GameObject.Find("PlayerInfoHolder"));
        DontDestroyOnLoad(GameObject.FindGameObjectWithTag("Settings"));
        DontDestroyOnLoad(GameObject.FindGameObjectWithTag("ConfirmAndMessage"));
        DontDestroyOnLoad(GameObject.FindGameObjectWithTag("StoryReader"));
    }
}
