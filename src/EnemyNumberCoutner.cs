using UnityEngine;
using Photon.Pun;

public class EnemyNumberCoutner : MonoBehaviour
{
    [SerializeField]
    TextMesh names;
    PhotonView PV;

    // Start is called before the first frame update
    void Start()
    {
        names = GetComponent<TextMesh>();
        PV = GetComponent<PhotonView>();
        PV.ViewID = 350 + Random.Range(0, 100);
        AssignNum();


    }


    // Update is called once per frame
    void Update()
    {
        
    }

    void AssignNum()
    {
        names.text = PhotonNetwork.NickName;
    }
}
