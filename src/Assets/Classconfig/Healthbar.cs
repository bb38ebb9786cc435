/*
 * Keeps a float health value for the owning client and shows it on a slider and text, while remote
 * copies remove those widgets. Damage comes in through TakeDamage. At zero, it freezes the avatar
 * through AvatarSetup.stopmove and turns its model black on every client.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;




public class Healthbar : MonoBehaviour
{
    PhotonView PV;
    public Text HPB;
    public Slider healthbar;
    //would double work better
    public float currentHealth;
    public AvatarSetup AS;

    MeshRenderer MS;
    private void Start()
    {
        PV = GetComponent<PhotonView>();
        AS = GetComponent<AvatarSetup>();
        currentHealth = AS.maxHP;
        MS = this.transform.GetChild(this.transform.childCount - 1).GetComponent<MeshRenderer>();
        healthbar.maxValue = AS.maxHP;
        if (!PV.IsMine)
        {
            healthbar.gameObject.SetActive(false);
            HPB.gameObject.SetActive(false);
            DestroyImmediate(healthbar);
            Destroy(HPB);
        }
    }
    private void Update()
    {
        if (PV.IsMine)
        {
            healthbar.maxValue = AS.maxHP;
            healthbar.value = (int)currentHealth;
            HPB.text = currentHealth.ToString("f0");
            // The slider and text are set before this clamp, so an out-of-range value shows for
            // one frame.
            currentHealth = Mathf.Clamp(currentHealth, 0, AS.maxHP);
            if (currentHealth <= 0)
            {
                // Set to 0.1 so the death step runs once rather than every frame.
                currentHealth = 0.1f;
                AS.stopmove();
                UnityEngine.Cursor.lockState = CursorLockMode.None;
                PV.RPC("Deadcolour", RpcTarget.All);
            }
        }
    }

    public void TakeDamage(int ad)
    {
        Debug.Log("oog");
        currentHealth -= ad;
    }
    [PunRPC]
    void Deadcolour()
    {
        MS.material.color = Color.black;
    }
}
