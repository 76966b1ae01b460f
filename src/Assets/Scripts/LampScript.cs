/*
 * Hides the lamp at start if it was already taken; Take marks it taken and hides it.
 */
using UnityEngine;

public class LampScript : MonoBehaviour
{
    void Start()
    {
        if (PlayerInfoHolder.playerInfo.HasTakenLamp)
            gameObject.SetActive(false);
    }

    private void Take()
    {
        PlayerInfoHolder.playerInfo.HasTakenLamp = true;
        gameObject.SetActive(false);
    }
}
