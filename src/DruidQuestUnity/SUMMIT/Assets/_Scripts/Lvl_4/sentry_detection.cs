using System.Collections.Generic;
using UnityEngine;


public class sentry_detection : MonoBehaviour
{
    public List<GameObject> Players = new List<GameObject>();
    [SerializeField]
    GameObject Sentry;
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // Destroyed avatars compare equal to null and are dropped before indexing.
        Players.RemoveAll(Person => Person == null);
        if (Players.Count > 0)
        {
            int i = 0;
            // With a single player, i stays 0.
            if (Players.Count > 1)
            {
                float dist = 0.0f;
                foreach (GameObject Person in Players)// this is everything that is in the list
                {
                    float temp = Mathf.Abs(Vector3.Distance(Person.transform.position, Sentry.transform.position));
                    // A zero distance means unset. The first entry's index matches i's default of
                    // 0.
                    if (dist == 0.0f)
                    {
                        dist = temp;

                    }
                    else if (temp < dist)
                    {
                        dist = temp;
                        // IndexOf returns the first occurrence if an avatar is listed twice.
                        i = Players.IndexOf(Person);
                    }
                } /// so we will grab the closeset players position
            }
            Sentry.GetComponent<betterrailscript>().bulletorg.LookAt(Players[i].transform);
            Sentry.GetComponent<betterrailscript>().Shoot(true);
            //for every left over we are grabbing the distance from each one, we are useing a loop for this.
            //we use index to get its location in the list so that we can grab the player that was found to be the closest to the player
            //then we point to the differnet player transform by using a lookat function.
        }
        else
        {
            // The sentry stops firing when no avatar is in range.
            Sentry.GetComponent<betterrailscript>().Shoot(false);
        }
    } // on enter and on exit is for adding and removing players and enemies from the zone that we want the sentry to face towards.
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Avatar")
        {
            // Every enter adds an entry and every exit removes only one, so the two must pair up.
            Players.Add(other.gameObject);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Avatar")
        {
            Players.Remove(other.gameObject);
        }

    }
}
