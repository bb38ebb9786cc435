/*
 * Shows a countdown on a TextMesh driven by the master client. The master keeps a deadline in
 * PhotonNetwork.Time and sends the remaining seconds to all clients every frame, and they recolour
 * and redraw the text. When a deadline passes, RefreshTimes sets the next one.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
public class Grandtimer : MonoBehaviour
{
    public TextMesh cc;
    PhotonView PV;
    double theThreeMinuteTimer;
    int timesCalled;
    int MasterTimeStamp = 0;
    void Start()
    {
        cc.text = "";
        PV = GetComponent<PhotonView>();

        if(PhotonNetwork.IsMasterClient == true)
        {
            // The first deadline is 5 seconds from now; only the master sets it, since only the
            // master sends updates.
            theThreeMinuteTimer = PhotonNetwork.Time + 5;
        }

        timesCalled = 0;
    }

    // Update is called once per frame
    void Update()
    {

        if(theThreeMinuteTimer - PhotonNetwork.Time > 0 && PhotonNetwork.IsMasterClient == true)
        {
            PV.RPC("updateClock", RpcTarget.All, theThreeMinuteTimer - PhotonNetwork.Time);

        }
        else if(theThreeMinuteTimer - PhotonNetwork.Time < 0 && PhotonNetwork.IsMasterClient == true)
        {
            RefreshTimes();
            PV.RPC("updateClock", RpcTarget.All, theThreeMinuteTimer - PhotonNetwork.Time);
        }
    }

    [PunRPC]
    void updateClock(double timeLeft)
    {
        // Under 5 seconds shows red; for example 4.6 shows as "5" in red, since "f0" rounds.
        if(timeLeft < 5)
        {
            cc.color = Color.red;
        }
        else
        {
            cc.color = Color.white;
        }

        cc.text = timeLeft.ToString("f0");
    }

    void RefreshTimes()
    {
        // The call count picks the phase: the first expiry sets 180 seconds, the second 420, and
        // later calls change nothing.
        if(timesCalled == 0)
        {
            timesCalled = timesCalled + 1;
            theThreeMinuteTimer = PhotonNetwork.Time + 180;
           
        }
        else if(timesCalled == 1)
        {
            theThreeMinuteTimer = PhotonNetwork.Time + 420;
            timesCalled = timesCalled + 1;
        }
    }
}
