/*
 * Parses the object's name as an option index, falling back to 0, and forwards it to the light
 * grace provider.
 */
using UnityEngine;

public class LightGracePrefabScript : MonoBehaviour
{
    public void Click()
    {
        int index = 0;
        try
        {
            index = int.Parse(gameObject.name);
        }
        catch (System.Exception)
        {
            Debug.Log("!!! Light Grace Option Name ERROR !!!");
        }
        BattleRoomFunction.lightGraceProvider.ClickLightGraceOption(index);
    }
}
