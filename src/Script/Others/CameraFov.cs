/*
 * Zooms the main camera with the scroll wheel: each scroll sets a target field of view clamped to
 * minFov..maxFov, and every frame the camera eases toward it until within 0.1.
 */
using UnityEngine;

public class CameraFov : MonoBehaviour
{
    public float minFov = 30.0f;

    public float maxFov = 55.0f;

    public float defaultFov = 40.0f;

    public float speed = 0.02f;

    public float currentFov;
    public float finalFov;
    public float input;

    private void Start()
    {
        Camera.main.fieldOfView = defaultFov;
        finalFov = Camera.main.fieldOfView;
    }

    private void Update()
    {
        currentFov = Camera.main.fieldOfView;
        input = Input.GetAxis("Mouse ScrollWheel");
        if (input != 0.0f) // 防止轻触滚轮发生视觉变动
        {
            finalFov = currentFov + input;

            if (finalFov < minFov) finalFov = minFov;
            else if (finalFov > maxFov) finalFov = maxFov;
        }

        if (Mathf.Abs(finalFov - Camera.main.fieldOfView) >= 0.1)  // 防止变动过微
        {
            // Lerp moves a fixed share of the gap each frame, so the pace depends on frame rate;
            // with speed 0.02, going from 40 toward 50 gives 40.2 on the first frame.
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, finalFov, speed);
        }
    }
}
