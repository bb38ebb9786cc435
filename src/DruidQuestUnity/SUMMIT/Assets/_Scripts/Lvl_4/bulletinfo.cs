using UnityEngine;

public class bulletinfo : MonoBehaviour
{
    public int AD;
    public railspherecombat RS;
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
