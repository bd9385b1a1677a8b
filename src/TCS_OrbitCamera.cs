/*
 * Keeps the camera circling its target. Each LateUpdate advances the yaw x, eases smoothX and
 * smoothY toward x and y, and places the camera distance units behind that rotation. Start takes
 * the starting angles from the current rotation and freezes any Rigidbody's rotation. After Start,
 * y only changes through clamping.
 */
using UnityEngine;

public class TCS_OrbitCamera : MonoBehaviour
{
    public Transform target;
    public float x;
    public float y;
    public float smoothX;
    public float smoothY;
    public float distance = 10.0f;
    public float xSpeed = 5;
    public float ySpeed = 120.0f;
    public float yMinLimit = -20;
    public float yMaxLimit = 80;

    void Start()
    {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void LateUpdate()
    {
        if (target)
        {
            // Adds xSpeed*0.02 per frame plus 20 degrees per second. With xSpeed 5 at 50 fps, that
            // is 0.1 + 0.4 = 0.5 degrees per frame.
            x += xSpeed * 0.02f + 20 * Time.deltaTime;

            // A factor of deltaTime*5 closes about 10% of the gap per frame at 50 fps.
            smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5);
            smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5);

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// Wraps by 360 once, then clamps, e.g. 400 becomes 40, which lies within −20..80.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

}
