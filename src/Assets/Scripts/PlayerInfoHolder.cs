/*
 * Keeps the shared player state in static fields and handles scene changes. Awake sets English
 * localization. StartNewBattle creates a fresh gaming player, resets the skill stone list and
 * pushes initial values to the displays. The coroutines load a scene asynchronously, polling until
 * it is done, then act on objects found in the new scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerInfoHolder : MonoBehaviour
{
    public static PlayerInfo playerInfo = PlayerInfo.GetInstance();
    public static GamingPlayer gamingPlayer;
    public static SkillStoneManager skillStoneManager = SkillStoneManager.GetInstance();
    public static Localization localization;

    private void Awake()
    {
        localization = Localization.GetInstance(TinyLightEnum.LocalLanguage.En);
    }

    public static void StartNewBattle()
    {
        gamingPlayer = GamingPlayer.GetNewInstance();
        skillStoneManager.InitializeSkillStoneList();

        // The light value is taken from the new player's own initial value, so it must follow
        // GetNewInstance.
        gamingPlayer.SetCurrLightValue(gamingPlayer.GetCurrInitLightValue());
        gamingPlayer.SetCurrMapLevel(TinyLightEnum.MapLevel.Level1);
        gamingPlayer.AddExp(0); // Start level check
        gamingPlayer.AddInGameGold(0); // update gold display
        gamingPlayer.SetCurrHp(gamingPlayer.CurrHp); // update hp display
    }

    private void EnterCave()
    {
        StartCoroutine(LoadMapScene());
    }

    private void EnterStartScene(TinyLightEnum.StartSceneLoadMode loadMode)
    {
        StartCoroutine(LoadStartScene(loadMode));
    }

    IEnumerator LoadMapScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Map");
        while (!async.isDone)
        {
            Debug.Log("loading map scene...");
            // Polls every 0.5 seconds. Once isDone is true the Map scene is loaded, so
            // MapController can be found.
            yield return new WaitForSeconds(0.5f);
        }
        Debug.Log("map scene loaded");

        // SendMessage runs LoadMap at once, before StartNewBattle, so LoadMap sees gamingPlayer
        // before it is replaced.
        GameObject.Find("MapController").SendMessage("LoadMap");
        StartNewBattle();
    }

    IEnumerator LoadStartScene(TinyLightEnum.StartSceneLoadMode loadMode)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Start");
        while (!async.isDone)
        {
            Debug.Log("loading Start scene...");
            yield return new WaitForSeconds(1f);
        }
        Debug.Log("Start scene loaded");

        // Default starts the name story and CaveOut moves the Player to a fixed position if it
        // exists; any other mode does nothing.
        if (loadMode == TinyLightEnum.StartSceneLoadMode.Default)
            StoryReader.story.ReadStory("AskForName.xml");
        else if (loadMode == TinyLightEnum.StartSceneLoadMode.CaveOut)
        {
            GameObject player = GameObject.Find("Player");
            if (player != null)
                player.GetComponent<RectTransform>().localPosition = new Vector3(-0.83f, 2.6f, 0);
        }
    }
}
