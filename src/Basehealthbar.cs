using UnityEngine;
using Photon.Pun;

public class Basehealthbar : MonoBehaviour
{
    public Base Besa;
    int timescalled;
    PhotonView pv;

    TextMesh bruh;
    // Start is called before the first frame update
    void Start()
    {
        timescalled = 0;
        pv = GetComponent<PhotonView>();
        bruh = GetComponent<TextMesh>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponentInParent<Base>().Istation() == false && GetComponentInParent<Base>().Isinvuln() == true)
        {
            bruh.text ="Invulnerable";
        }
        else if (Besa.basehealth < 0)
        {
            bruh.text = "*_*";
        }
        else
        {
            bruh.text = Besa.basehealth.ToString();
        }
    }

    [PunRPC]
    void DecreaseHealthbar()
    {

    }


}
