/*
 * Slides the object sideways each frame by the gyroscope attitude's y component, but only on
 * devices that report a gyroscope.
 */
using UnityEngine;

public class BackgroundGyroMove : MonoBehaviour
{
    private Gyroscope gyro;
    private float speed = 5f;

    private void Start()
    {
        if (SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
        }
        else
        {
            Debug.Log("Gyroscope not supported on this device");
        }
    }

    private void Update()
    {
        if (gyro != null && gyro.enabled)
        {
            // Scaled by frame time: a y of 0.1 at speed 5 moves 0.5 units per second.
            transform.Translate(gyro.attitude.y * speed * Time.deltaTime, 0, 0);
        }
    }
}
