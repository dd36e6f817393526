/*
 * Moves the object from pointA to pointB over `time` seconds under constant gravity g, using a
 * start velocity whose vertical part offsets the drop from gravity.
 */
using UnityEngine;

public class TestSpeed : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;

    public float time = 3;
    public float g = -10;

    Vector3 speed;
    Vector3 Gravity;
    float dTime;

    void Start()
    {
        transform.position = pointA.position;
        // The vertical speed is dy/t - g*t/2; for example, with dy = 0, t = 3 and g = -10, it is
        // 15.
        speed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - 0.5f * g * time, (pointB.position.z - pointA.position.z) / time);
        Gravity = Vector3.zero;
    }

    void FixedUpdate()
    {
        // dTime accumulates the elapsed physics time, so the gravity velocity grows linearly as g
        // times the elapsed time.
        Gravity.y = g * (dTime += Time.fixedDeltaTime);
        transform.Translate(speed * Time.fixedDeltaTime);
        transform.Translate(Gravity * Time.fixedDeltaTime);
    }
}
