/*
 * Zone that speeds up cooldowns for avatars inside it and shows "Cooldown x5" on the avatar's
 * runic timer. The state field picks an extra effect: 1 marks an ArtilleryMode as in the zone, and
 * 2 hands out ammo to avatars within 3 units.
 */
using UnityEngine;

public class cooldownreductionarea : MonoBehaviour
{
    public int state = 0;

    void OnTriggerEnter(Collider other) {
        if(other.tag == "Avatar") {
            // Paired with the division on exit, so a rate of 2 becomes 10 inside and 2 again after
            // leaving.
            other.GetComponent<AvatarCom>().cooldownPerSecond *= 5;
            if(other.GetComponent<AvatarCom>().runicTimer != null) {
                other.GetComponent<AvatarCom>().runicTimer.fontSize = 25;
                other.GetComponent<AvatarCom>().runicTimer.text = "Cooldown x5\n";
            }       
            switch (state)
            {
                case 1:
                    if (other.GetComponent<ArtilleryMode>() != null) {
                        other.GetComponent<ArtilleryMode>().inZone = true;

                    }
                break;
                case 2:
                    if (other.GetComponent<AvatarCom>().runicTimer != null) other.GetComponent<AvatarCom>().runicTimer.text = "";
                    // The sphere is centred on the zone, not on the entrant, so every AvatarCom
                    // within 3 units gets ammo each time any avatar enters. Role 4 gets it through
                    // giveAmmo and all others through stockAmmo.
                    Collider[] RangedNoMore = Physics.OverlapSphere(transform.position, 3);
                    foreach (Collider thing in RangedNoMore)
                    {
                        if (thing.GetComponent<AvatarCom>() != null && thing.GetComponent<AvatarCom>().myrole() != 4)
                        {
                            thing.GetComponent<AvatarCom>().stockAmmo(3);
                        }
                        else if (thing.GetComponent<AvatarCom>() != null && thing.GetComponent<AvatarCom>().myrole() == 4) {
                            thing.GetComponent<AvatarCom>().giveAmmo(3);
                        }
                    }
                    break;
            }
        }
    }
    void OnTriggerExit(Collider other) {
        if(other.tag == "Avatar") {
            other.GetComponent<AvatarCom>().cooldownPerSecond /= 5;
            if (other.GetComponent<AvatarCom>().runicTimer != null) other.GetComponent<AvatarCom>().runicTimer.text = "";
            // Cleared whatever the state, so exit also resets zones that never set it.
            if (other.GetComponent<ArtilleryMode>() != null) {
                other.GetComponent<ArtilleryMode>().inZone = false;
            }
        }
    }
    
}
