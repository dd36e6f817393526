using UnityEngine;

public class TestHingeJoint : MonoBehaviour
{
    public float Force = 100;

    // Start is called before the first frame update
    void Start()
    {
        // AddForce defaults to ForceMode2D.Force, so the velocity change shows after the next
        // physics step rather than at once.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * Force);
        Debug.Log(GetComponent<Rigidbody2D>().velocity);
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(GetComponent<Rigidbody2D>().velocity);
        // This logs the time at which the body starts falling.
        if (GetComponent<Rigidbody2D>().velocity.y < 0)
        {
            Debug.LogError(Time.time);
        }
    }
}
