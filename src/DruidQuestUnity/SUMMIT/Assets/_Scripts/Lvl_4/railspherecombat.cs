/*
 * Holds a target's health, starting at 600, and shows it on a TextMesh. TakeDamage lowers it, and
 * Update clamps and redraws it every frame.
 */
using UnityEngine;
using Photon.Pun;

public class railspherecombat : MonoBehaviour
{
    public PhotonView PV;
    public GameObject Sentry;
    public float currentHealth;
    [SerializeField] private TextMesh displayHealth;
    int cooldownLimit;
    int cooldownPerSecond;

    
    void Start()
    {
        PV = GetComponent<PhotonView>();
        currentHealth = 600;
    }

    
    void Update()
    {
        currentHealth = Mathf.Clamp(currentHealth, 0, 600);
        displayHealth.text = currentHealth.ToString();
        if (currentHealth <= 0)
        {
            displayHealth.text = "*_*";
        }
    }

    public void TakeDamage(float AD)
    {
        // Health may dip below 0 here until the next Update clamps it.
        currentHealth -= AD;
    }
}
