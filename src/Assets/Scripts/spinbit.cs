/*
 * Spins the object about its local x axis at a sine-varying speed.
 */
using UnityEngine;


public class spinbit : MonoBehaviour
{

    public bool FrontorBack;

    public float move = 15;
    public bool complexMove;
    public float t;

    public int a;

    // Update is called once per frame
    void Update()
    {
        t = Time.time;
        if(t%2==0)
        {
            a = 1;
        }
        else
        {
            a = -1;
        }
        // move stays between 0.52 and 2.09; times 20π this gives about 33 to 131 degrees per
        // second, with a period near 3.3 s.
        move = (a * 0.785f * Mathf.Sin(1.884f * t)) + 1.305f;

        if (FrontorBack)
        {
            transform.Rotate(Vector3.right, move * Time.deltaTime * 10 * Mathf.PI * 2);
        }
        else
        {
            transform.Rotate(-Vector3.right, move * Time.deltaTime * 10 * Mathf.PI * 2);
        }
        
    }
}
