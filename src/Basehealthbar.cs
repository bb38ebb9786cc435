/*
 * Shows the parent Base's health on this TextMesh every frame. It shows "Invulnerable" while the
 * base reports neither Istation nor a lapse of Isinvuln, a fixed marker once health drops below
 * zero, and otherwise the number. The invulnerability test looks up the parent Base, while health
 * is read from the Besa field, which must be assigned.
 */
using UnityEngine;
using Photon.Pun;

public class Basehealthbar : MonoBehaviour
{
    public Base Besa;
    int timescalled;
    PhotonView pv;

    TextMesh healthText;
    // Start is called before the first frame update
    void Start()
    {
        timescalled = 0;
        pv = GetComponent<PhotonView>();
        healthText = GetComponent<TextMesh>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponentInParent<Base>().Istation() == false && GetComponentInParent<Base>().Isinvuln() == true)
        {
            healthText.text ="Invulnerable";
        }
        else if (Besa.basehealth < 0)
        {
            healthText.text = "*_*";
        }
        else
        {
            healthText.text = Besa.basehealth.ToString();
        }
    }

    [PunRPC]
    void DecreaseHealthbar()
    {

    }


}
