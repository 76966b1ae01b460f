/*
 * Pauses play while this menu is shown in the Start scene. Enabling it sets timeScale to 0 and
 * turns off the Player's Movement2D, and disabling it restores timeScale 1 and turns movement back
 * on. In any other scene both handlers do nothing, and a missing Player object is skipped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePause : MonoBehaviour
{
    void OnEnable()
    {
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Start"))
        {
            Time.timeScale = 0f;
            GameObject player = GameObject.Find("Player");
            if (player != null)
            {
                player.GetComponent<Movement2D>().enabled = false;
            }
        }
    }
    void OnDisable()
    {
        /*OnDisable函数在对象被禁用后被调用*/
        /*在Start场景下*/
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Start"))
        {
            Time.timeScale = 1f;
            GameObject player = GameObject.Find("Player");
            if (player != null)
            {
                player.GetComponent<Movement2D>().enabled = true;
            }
        }
    }
}
