/*
 * Keeps each child turned the same way as the main camera by copying its rotation every frame.
 */
using UnityEngine;

public class FaceToCamera : MonoBehaviour
{
    private Transform[] allChild;

    private void Start()
    {
        // Children are cached once here, so ones added later are not turned.
        int childNum = transform.childCount;
        allChild = new Transform[childNum];
        for (int i = 0; i < childNum; i++)
        {
            allChild[i] = transform.GetChild(i);
        }
    }

    private void Update()
    {
        for (int i = 0; i < allChild.Length; i++)
        {
            allChild[i].rotation = Camera.main.transform.rotation;
        }
    }
}
