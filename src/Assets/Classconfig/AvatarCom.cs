/*
 * Drives one networked avatar's combat and HUD. The owner's input in Update fires bullets, large
 * shells or missiles through RPCs, so every client spawns the projectile itself. A heat value
 * (cooldownLimit) rises with each shot and drains once per second in AddCooldown. When heat passes
 * the limits read from AvatarSetup, it becomes health loss. Hits arrive through OnTriggerEnter and
 * takeDamage and count only on the owner's copy, whose HUD widgets remote copies destroy in Start.
 * The master client also broadcasts the match clock and start countdown, and EndGame disconnects
 * once time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AvatarCom : MonoBehaviour
{
    PhotonView PV;
    AvatarSetup avatarsetup;
    public Transform bulletorg;
    GameObject prefab;
    GameObject prefab1;
    GameObject Missile;
    public float spread;
    public float bulletspeed;
    public float attackspeed;
    /// <summary>
    /// Earliest Time.time at which the next shot may fire. All fire paths in Update share this one
    /// gate, so Space fire also delays mouse fire.
    /// </summary>
    float attackrate = 1f;
    public bool doubledamage;

    //HP stuff
    public Text HPB;
    public Slider healthbar;
    /// <summary>
    /// Owner's working health, started from AvatarSetup.HP and clamped each frame to
    /// 0..AvatarSetup.HP.
    /// </summary>
    public double currentHealth;
    public Image healthcolour;

    //booleans for timing
    public bool ded;
    /// <summary>
    /// Toggled with F for character 3. When false, a click fires the 42mm shell; when true, it
    /// fires the 17mm bullet.
    /// </summary>
    bool FiringLargeBullets;
    /// <summary>
    /// Current heat: shots add to it, AddCooldown subtracts cooldownPerSecond each second, and
    /// Update turns any excess over the AvatarSetup limits into health loss.
    /// </summary>
    public float cooldownLimit;
    public float cooldownPerSecond;


    //referene to the slider/text of cooldown
    public Slider CooldownBar;
    public Text Cooldowntext;


    //time Text 
    public TextMesh runicTimer;

    //the 30 seconds for the engi
    public bool near;
    public bool nearegen;
    /// <summary>
    /// Time.time at which the 5-second timer started by TimeMebihct runs out.
    /// </summary>
    float timerEnd = 10;

    //refill stuff
    public Text AmmoText;
    public Text Gametext;
    public int SetupAmmo;
    /// <summary>
    /// Heat added per small bullet; a large shell adds ten times this. It is static, so every
    /// avatar instance shares the one value.
    /// </summary>
    public static int bulletheat = 10;
    public int Team;

    bool pause;
    MeshRenderer MS;
    public Material[] NolagMatArr;
    [SerializeField]
    GameObject pauseUI;
    public Button Disconnect;
    [SerializeField]
    GameObject DamageUI;
    public Text timeronTop;
    /// <summary>
    /// Alternates the muzzle side between successive Shoot calls for role 0.
    /// </summary>
    bool doublebarrel;


    private void Start()
    {
        PV = this.GetComponent<PhotonView>();
        avatarsetup = this.GetComponent<AvatarSetup>();
        prefab = Resources.Load("17mm") as GameObject;
        prefab1 = Resources.Load("42mm") as GameObject;
        Missile = Resources.Load("MIsil") as GameObject;
        ded = false;
        // Heat decay and, on the master client, the match clock both run from this once-per-second
        // tick.
        InvokeRepeating("AddCooldown", 1f, 1f);
        if (avatarsetup.CooldownLimit > 0)
        {
            cooldownLimit = 0;
        }
        cooldownPerSecond = 40f;
        Debug.Log("Team" + Team);
        SetupAmmo = this.GetComponent<AvatarSetup>().Ammo;
        if (AmmoText.enabled)
        {
            AmmoText.color = new Color(0f, 247f, 255f);
        }

        //HP set up
        currentHealth = this.GetComponent<AvatarSetup>().HP;
        healthbar.maxValue = this.GetComponent<AvatarSetup>().maxHP;

        //Cursor stuff
        Cursor.lockState = CursorLockMode.Locked;
        // Team, hit and death colours are shown by changing the renderer on the transform's last
        // child.
        MS = this.transform.GetChild(this.transform.childCount - 1).GetComponent<MeshRenderer>();
        Disconnect.onClick.AddListener(LeaveGame);
        // Only the master client runs the 5..1 start countdown, which reaches every client through
        // the Displayl RPC.
        if (PhotonNetwork.IsMasterClient)
        {
            StartCoroutine("Startext", RpcTarget.AllBuffered);
        }
        spread = 0.005f;
        // Team 1 sets its team material only locally. Other teams broadcast Turnwhite, so every
        // client picks material 1, or 3 on the owner's copy.
        if (Team == 1)
        {
            MS.sharedMaterial = NolagMatArr[0];
        }
        else
        {
            PV.RPC("Turnwhite", RpcTarget.All);
        }
        // Remote copies drop their HUD widgets so only the owner's HUD shows. Update returns
        // before touching these references on remote copies.
        if (!PV.IsMine)
        {
            healthbar.gameObject.SetActive(false);
            HPB.gameObject.SetActive(false);
            healthcolour.gameObject.SetActive(false);
            DestroyImmediate(healthbar);
            Destroy(HPB);
            Destroy(healthcolour);
            Destroy(Gametext);
            CooldownBar.gameObject.SetActive(false);
            Cooldowntext.gameObject.SetActive(false);
            Destroy(CooldownBar);
            Destroy(Cooldowntext);
            Destroy(runicTimer);
        }
        Shoot();
    }
    /// <summary>
    /// Starts a 5-second countdown that Update draws into runicTimer; Blinkdeath plays when it
    /// reaches zero.
    /// </summary>
    public void TimeMebihct()
    {
        timerEnd = Time.time + 5;
        timing = true;
        Debug.Log(timing);
    }
    /// <summary>
    /// Clearing runicTimer on leaving keeps an old prompt from staying on screen.
    /// </summary>
    public void closenough(bool close)
    {
        if (!close)
        {
            runicTimer.text = " ";
        }

        near = close;
    }
    /// <summary>
    /// While nearegen is true and no timer runs, Update shows the ammo prompt for characters 1 and
    /// 5; leaving clears it.
    /// </summary>
    public void closetoregen(bool close)
    {
        if (!close)
        {
            runicTimer.text = " ";
        }

        nearegen = close;
    }
    /// <summary>
    /// Only the owner's copy subtracts damage, so each hit counts once across clients, and
    /// character 2 is never damaged here. The red flash is broadcast by Oofbutincolour.
    /// </summary>
    public void takeDamage(int damage)
    {
        if (PV.IsMine && !avatarsetup.Charval.Equals(2))
        {
            currentHealth -= damage;
            StartCoroutine("Oofbutincolour");
        }
    }
    /// <summary>
    /// The clock counts down from 424 seconds since level load; at 300 s it reads 124. Heat then
    /// drops by cooldownPerSecond and is clamped to 0..2×limit, e.g. 250 becomes 210 at 40 per
    /// second.
    /// </summary>
    void AddCooldown()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            float timeleft = 424f - Time.timeSinceLevelLoad;
            PV.RPC("Gametime", RpcTarget.All, timeleft);
        }
        if (cooldownLimit > 0)
        {
            cooldownLimit -= cooldownPerSecond;
        }
        cooldownLimit = Mathf.Clamp(cooldownLimit, 0, (2 * avatarsetup.CooldownLimit));
    }

    /// <summary>
    /// Runs every 0.1 s once Update starts it. Each tick removes (heat − limit)/250 of the base HP,
    /// capped at 400. With limit 240, heat 300 and HP 100, that is 24 per tick. It cancels itself
    /// once heat is 240 or less, a fixed threshold rather than the configured limit.
    /// </summary>
    void OverheatTakeDamage()
    {
        if (cooldownLimit > 240f)
        {
            currentHealth -= Mathf.Clamp(((cooldownLimit - avatarsetup.CooldownLimit) / 250f) * (float)avatarsetup.HP, 0, 400f);
        }
        else
        {
            CancelInvoke("OverheatTakeDamage");
        }
    }



    private void Update()
    {
        // Everything below is local input and HUD, so only the owning client runs it.
        if (!PV.IsMine)
            return;
        if (AmmoText.enabled)
        {
            AmmoText.text = "" + SetupAmmo;
        }
        // Clamped before display so negative or excess health never shows; the upper bound is
        // AvatarSetup.HP, not maxHP.
        currentHealth = Mathf.Clamp((float)currentHealth, 0, (float)avatarsetup.HP);
        HPB.text = currentHealth.ToString("f0");
        Cooldowntext.text = cooldownLimit.ToString("f0");
        //shoot_raycast
        if (currentHealth >= 0)
        {
            // Space fire is only for role 2 and adds no heat, but it still advances the shared
            // gate.
            if (Input.GetKey(KeyCode.Space) && Time.time >= attackrate)
            {
                attackrate = Time.time + 1f / attackspeed;
                if (Playerinfo.PI.role == 2)
                {
                    if (PV.IsMine && SetupAmmo > 0)
                    {
                        PV.RPC("Shoot", RpcTarget.All);
                        SetupAmmo -= 1;
                    }
                }
            }

            //Shoot stuff
            if (Input.GetMouseButtonDown(0))
            {
                // Role 3 fires once per click without the attackrate gate. A shell adds
                // bulletheat×10 = 100 heat; a small bullet adds 10.
                if (Playerinfo.PI.role == 3 && SetupAmmo > 0)
                {
                    if (!FiringLargeBullets)
                    {
                        PV.RPC("ShootLarge", RpcTarget.All);
                        SetupAmmo -= 1;
                        cooldownLimit += bulletheat * 10;
                    }
                    else
                    {
                        PV.RPC("Shoot", RpcTarget.All);
                        SetupAmmo -= 1;
                        cooldownLimit += bulletheat;
                    }
                }
                else if (Playerinfo.PI.role == 6 && Time.time >= attackrate)
                {
                    attackrate = Time.time + 2f;

                    PV.RPC("ShootaMissile", RpcTarget.All);
                }
            }
            // Holding the button gives automatic fire for other roles at attackspeed shots per
            // second. With attackspeed 5, one shot leaves every 0.2 s, each adding 10 heat.
            if (Input.GetMouseButton(0) && Time.time >= attackrate)
            {
                attackrate = Time.time + 1f / attackspeed;
                if (SetupAmmo > 0 && Playerinfo.PI.role != 6 && Playerinfo.PI.role != 3)
                {
                    PV.RPC("Shoot", RpcTarget.All);
                    SetupAmmo -= 1;
                    cooldownLimit += bulletheat;
                }
            }

            //overheat system
            if (cooldownLimit > (2 * avatarsetup.CooldownLimit))
            {
                currentHealth -= (((cooldownLimit - (2f * avatarsetup.CooldownLimit)) / 250f) * avatarsetup.HP);
                cooldownLimit = (2f * avatarsetup.CooldownLimit);
            }
            else if (cooldownLimit > avatarsetup.CooldownLimit && !IsInvoking("OverheatTakeDamage"))
            {
                InvokeRepeating("OverheatTakeDamage", 0f, 0.1f);
            }
        }
        //extras
        if (Input.GetKey(KeyCode.V))
        {
            SetupAmmo += 150;
            currentHealth -= 10;
            Debug.Log(PhotonNetwork.GetPing());
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        //insane stuff
        if (Input.GetKey(KeyCode.P) && Input.GetKey(KeyCode.L))
        {
            SetupAmmo = 1000;
            avatarsetup.maxHP = 1000;
            currentHealth = 1000;
            doubledamage = true;
            cooldownPerSecond = 1000;
        }


        //i mean separating them makes it easy to do charactersitics
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (avatarsetup.returnchar() == 3)
            {
                FiringLargeBullets = !FiringLargeBullets;
            }
        }

        // Holding [ and pressing ] reloads the active scene on every client, routed through the
        // server.
        if (Input.GetKey(KeyCode.LeftBracket) && Input.GetKeyDown(KeyCode.RightBracket))
        {
            PV.RPC("ReloadScene", RpcTarget.AllViaServer);
        }

        healthbar.value = (int)currentHealth;
        // Health is set to 0.1 so this block runs once per death instead of every frame. ded stops
        // this copy's Shoot and ShootLarge, movement and camera freeze, and all clients turn the
        // model black.
        if (currentHealth <= 0)
        {
            currentHealth = 0.1;
            ded = true;
            avatarsetup.stopmove();
            Cursor.lockState = CursorLockMode.None;
            PV.RPC("Deadcolour", RpcTarget.All);
            Gametext.text = "0 Health, wait for 5 seconds";
        }

        CooldownBar.value = cooldownLimit;
        // The timer shows seconds with one decimal, e.g. 3.47 s left shows 3.5. At zero it is
        // pinned to 0 and the blink coroutine starts.
        if (timing)
        {
            float timeleft = timerEnd - Time.time;
            if (timeleft <= 0)
            {
                timing = false;
                timeleft = 0;
                runicTimer.text = "0:00";
                StartCoroutine("Blinkdeath");
            }

            runicTimer.fontSize = 25;
            runicTimer.color = Color.black;
            int minsleft = (int)timeleft / 60;
            string seconds = (timeleft % 60F).ToString("f1");
            runicTimer.text = "\n" + seconds;
        }
        else if (nearegen)
        {
            if (PV.GetComponent<AvatarSetup>().returnchar() == 1 || PV.GetComponent<AvatarSetup>().returnchar() == 5)
            {
                runicTimer.fontSize = 25;
                runicTimer.color = Color.black;
                runicTimer.text = "\n Press O to stock some ammo";
            }
        }

        // Escape toggles the pause menu and frees the cursor; a left click while not paused locks
        // it again below.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.None;
            if (!pause)
            {
                pauseUI.SetActive(true);
                pause = true;
            }
            else
            {
                pauseUI.SetActive(false);
                pause = false;
            }
        }

        //Cursor lockState
        if (Input.GetMouseButton(0) && !pause)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
    }
    /// <summary>
    /// Character 2 ignores every trigger. Rail-sphere bullets heal their RS by 20% of AD through
    /// negative damage, e.g. AD 10 gives −2.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        GameObject bullet = other.gameObject;
        if (avatarsetup.Charval == 2)
        {
            return;
        }
        if (bullet.tag == "railspherebullets")
        {
            Debug.Log("Regen?");
            bullet.GetComponent<bulletinfo>().RS.TakeDamage(-other.GetComponent<bulletinfo>().AD * 0.2f);
        }
        // Bullets slower than 4 units per second do no harm, and only the owner's copy applies the
        // damage.
        if (bullet.name == "17mm(Clone)")
        {
            if (other.attachedRigidbody.velocity.magnitude >= 4 && PV.IsMine)
            {
                Debug.Log("oooooof");
                takeDamage(other.GetComponent<bulletinfo>().AD);
                return;
            }

        }
        if (bullet.name == "42mm(Clone)")
        {
            if (other.attachedRigidbody.velocity.magnitude >= 4 && PV.IsMine)
            {
                Debug.Log("Mega oof");
                takeDamage(other.GetComponent<bulletinfo>().AD);
            }
        }
        
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if(hit.gameObject.tag == "EngineeringSphere")
        {
            Debug.Log("Engeineginerginer");
            Gametext.text = "Connected";
        }
    }


    /// <summary>
    /// Fades runicTimer out and in three times in half-second steps and ends transparent, about 3 s
    /// in all.
    /// </summary>
    IEnumerator Blinkdeath()
    {
        runicTimer.color = new Color(255f, 255f, 255f, 0f);
        yield return new WaitForSeconds(0.5f);
        runicTimer.color = new Color(255f, 255f, 255f, 1f);
        yield return new WaitForSeconds(0.5f);
        runicTimer.color = new Color(255f, 255f, 255f, 0f);
        yield return new WaitForSeconds(0.5f);
        runicTimer.color = new Color(255f, 255f, 255f, 1f);
        yield return new WaitForSeconds(0.5f);
        runicTimer.color = new Color(255f, 255f, 255f, 0f);
        yield return new WaitForSeconds(0.5f);
        runicTimer.color = new Color(255f, 255f, 255f, 1f);
        yield return new WaitForSeconds(0.5f);
        runicTimer.color = new Color(255f, 255f, 255f, 0f);
        Debug.Log("?????");
        StopCoroutine("Blinkdeath");
    }
    /// <summary>
    /// Shows red on all clients and the damage overlay for 0.3 s, then restores team colour through
    /// Turnwhite.
    /// </summary>
    IEnumerator Oofbutincolour()
    {
        PV.RPC("Turnred", RpcTarget.All);
        DamageUI.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        PV.RPC("Turnwhite", RpcTarget.All);
        DamageUI.SetActive(false);
        StopCoroutine("Oofbutincolour");
    }
    IEnumerator Startext()
    {
        PV.RPC("Displayl", RpcTarget.All, 5);
        yield return new WaitForSeconds(1f);
        PV.RPC("Displayl", RpcTarget.All, 4);
        yield return new WaitForSeconds(1f);
        PV.RPC("Displayl", RpcTarget.All, 3);
        yield return new WaitForSeconds(1f);
        PV.RPC("Displayl", RpcTarget.All, 2);
        yield return new WaitForSeconds(1f);
        PV.RPC("Displayl", RpcTarget.All, 1);
        yield return new WaitForSeconds(1f);
        PV.RPC("Displayl", RpcTarget.All, 0);
        StopCoroutine("Startext");
        PV.RPC("Displayl", RpcTarget.All, 0);
    }
    /// <summary>
    /// Counts 9..1 on the banner once per second, then disconnects through gamesetup.GS.DC.
    /// </summary>
    IEnumerator EndGame()
    {
        for (int i = 9; i > 0; i--)
        {
            yield return new WaitForSeconds(1f);
            Gametext.text = "Time up, Blue won. Diconnecting in " + i;
        }
        StopCoroutine("EndGame");
        gamesetup.GS.DC();
    }
    public bool timing;
    //How much ammo when from the thing
    public void stockAmmo(int bullets)
    {
        // Only the owner's copy gains the ammo, so a stock is counted once.
        if (PV.IsMine)
        {
            SetupAmmo += bullets;
        }
    }
    //how much ammo the thing takes
    public void giveAmmo(int bullets)
    {
        // Ammo is only taken from the owner's copy, and only while it has some.
        if (PV.IsMine && SetupAmmo > 0)
        {
            SetupAmmo -= bullets;
        }
    }
    void LeaveGame()
    {
        gamesetup.GS.DC();
    }
    [PunRPC]
    void Turnred()
    {
        MS.sharedMaterial = NolagMatArr[2];
    }
    [PunRPC]
    public void Turnwhite()
    {
        // Team 1 uses material 0 and others use 1, but the owner's own copy always ends on
        // material 3.
        if (Team == 1)
        {
            MS.sharedMaterial = NolagMatArr[0];
            if (PV.IsMine)
            {
                MS.sharedMaterial = NolagMatArr[3];
            }
        }
        else
        {
            MS.sharedMaterial = NolagMatArr[1];
            if (PV.IsMine)
            {
                MS.sharedMaterial = NolagMatArr[3];
            }
        }
    }
    [PunRPC]
    void Deadcolour()
    {
        // Uses material rather than sharedMaterial, which gives this renderer its own instance, so
        // only this avatar turns black.
        MS.material.color = Color.black;
    }
    [PunRPC]
    void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    [PunRPC]
    void Gametime(float timeleft)
    {
        // Every client updates the clock. A value in (−1, 0], e.g. −0.3, starts EndGame; the
        // one-second window matches the once-per-second tick.
        if (timeleft <= 0f && timeleft > -1f)
        {
            StartCoroutine("EndGame");
        }
        timeronTop.text = timeleft.ToString("f0");
    }
    [PunRPC]
    void Shoot()
    {
        // Runs on each client, so each spawns its own bullet. Role 0 alternates ±0.1 sideways;
        // others fire centred, 0.43 ahead in bulletorg's rotated frame. Damage is 10, or 20 with
        // doubledamage, and the bullet is gone after 3 s.
        if (!ded)
        {
            GameObject bullet = Instantiate(prefab);
            if (Playerinfo.PI.role == 0)
            {
                if (doublebarrel)
                {
                    bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(0.1f, 0.1f, 0.43f));
                }
                else
                {
                    bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(-0.1f, 0.1f, 0.43f));
                }
                doublebarrel = !doublebarrel;
            }
            else
            {
                bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(0f, 0.1f, 0.43f));
            }
            bullet.GetComponent<Rigidbody>().velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
            bullet.GetComponent<bulletinfo>().AD = 10;
            if (doubledamage)
            {
                bullet.GetComponent<bulletinfo>().AD *= 2;
            }
            Destroy(bullet, 3f);
        }
    }
    [PunRPC]
    void ShootLarge()
    {
        // The shell starts one unit ahead of bulletorg with damage 100, or 200 doubled. In the
        // artillery zone, AD += AD + AD/2 makes it 2.5×, e.g. 100 becomes 250. It lives 5 s.
        if (!ded)
        {
            GameObject bullet = Instantiate(prefab1);
            bullet.transform.position = transform.position + bulletorg.TransformDirection(Vector3.forward);
            bullet.GetComponent<Rigidbody>().velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
            bullet.GetComponent<bulletinfo>().AD = 100;
            if (doubledamage)
            {
                bullet.GetComponent<bulletinfo>().AD *= 2;
            }
            if (GetComponent<ArtilleryMode>().inZone)
            {
                bullet.GetComponent<bulletinfo>().AD += bullet.GetComponent<bulletinfo>().AD + bullet.GetComponent<bulletinfo>().AD / 2;
            }
            Destroy(bullet, 5f);
        }
    }
    [PunRPC]
    void ShootaMissile()
    {
        GameObject missile = Instantiate(Missile);
        missile.transform.position = transform.position;
        missile.transform.rotation = bulletorg.transform.rotation;
        // Forward is jittered on each axis by up to ±spread (0.005 after Start) before scaling by
        // bulletspeed.
        missile.GetComponent<Rigidbody>().velocity = (bulletorg.transform.forward + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread))) * bulletspeed;
        Destroy(missile, 3f);
    }
    [PunRPC]
    void Displayl(int seconds)
    {
        // Positive counts are shown; zero or less clears the banner.
        if (seconds > 0)
        {
            Gametext.text = seconds.ToString();
        }
        else
        {
            Gametext.text = "";
        }
    }
    public int myrole()
    {
        // Returns the role held by Playerinfo.PI, not this avatar's Charval.
        return Playerinfo.PI.role;
    }
}
