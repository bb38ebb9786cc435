/*
 * Stores the picked role in Playerinfo.PI and in PlayerPrefs under "MyChar", but only if
 * Playerinfo.PI exists.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuController : MonoBehaviour
{

    public void OnSelectRole(int role)
    {
        if (Playerinfo.PI != null)
        {
            Playerinfo.PI.role = role;
            PlayerPrefs.SetInt("MyChar", role);
        }
    }
}
