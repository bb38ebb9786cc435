/*
 * Drives the avatar's HUD. It reads starting health, max health and ammo from AvatarSetup, and
 * hides and removes the health, cooldown and notifier widgets on avatars owned by other clients.
 * Each frame it writes ammo and clamped health to the text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

public class UIManager : MonoBehaviour
{
    private PhotonView PV;
    private AvatarSetup AS;
    public Text HPtext;

    public Slider healthbar;

    public double currentHealth;

    public Image healthcolour;

    public Text CDtext;

    public Slider cooldownbar;

    public Text notifier;

    public Text AmmoText;

    public int Ammo;

    public Text Gametext;

    GameObject pauseUI;

    Button Disconnect;

    public Text timeronTop;

    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        AS = GetComponent<AvatarSetup>();
        currentHealth = AS.HP;
        healthbar.maxValue = AS.maxHP;
        Ammo = AS.Ammo;
        // Copies owned by other clients lose their health and cooldown widgets, so only the
        // owner's HUD shows them.
        if (!PV.IsMine)
        {
            healthbar.gameObject.SetActive(false);
            HPtext.gameObject.SetActive(false);
            healthcolour.gameObject.SetActive(false);
            DestroyImmediate(healthcolour);
            Destroy(HPtext);
            Destroy(healthcolour);

            cooldownbar.gameObject.SetActive(false);
            CDtext.gameObject.SetActive(false);
            Destroy(cooldownbar);
            Destroy(CDtext);
            Destroy(notifier);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (AmmoText.enabled == true)
        {
            AmmoText.text = Ammo.ToString();
        }
        // Health is clamped to the range 0 to maxHP every frame; for example, 130 with a maxHP of
        // 100 becomes 100, and it is shown with no decimals.
        currentHealth = Mathf.Clamp((float)currentHealth, 0, AS.maxHP);
        // Only the owner writes HP text, because other copies have had that Text destroyed in
        // Start.
        if (PV.IsMine) HPtext.text = currentHealth.ToString("f0");


    }

}
