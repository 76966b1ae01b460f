/*
 * Keeps this object on the player and turns it 45 degrees around z with Q (negative) or E
 * (positive), spread over fixed updates.
 */
using UnityEngine;

public class QERotate : MonoBehaviour
{
    public float rotateTime = 0.2f; // 旋转角度所用的时间，为保证选择的灵敏度，时间不宜过长
    private bool isRotating;
    private GameObject player;
    private void Start()
    {
        player = GameObject.FindGameObjectsWithTag("Player")[0];
    }

    private void Update()
    {
        transform.position = player.transform.position;
        if (Input.GetKeyDown(KeyCode.Q) && !isRotating)
        {
            // The coroutine sets isRotating before its first yield, so pressing E in the same
            // frame is ignored.
            StartCoroutine(DoRotate(-45f, rotateTime));
        }
        if (Input.GetKeyDown(KeyCode.E) && !isRotating)
        {
            StartCoroutine(DoRotate(45f, rotateTime));
        }
    }

    private System.Collections.IEnumerator DoRotate(float angle, float rotateTime)
    {
        // Step count; rotateTime 0.2 gives 10 steps of 4.5 degrees.
        float delta = 50f * rotateTime;
        float deltaAngle = angle / delta;

        isRotating = true;
        for (int i = 0; i < delta; i++)
        {

            transform.Rotate(new Vector3(0, 0, deltaAngle));
            yield return new WaitForFixedUpdate(); // 下个FixedUpdate周期再继续循环

        }
        isRotating = false;

    }
}
