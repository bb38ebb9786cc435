/*
 * Shows a red warning in Description while the Photon server settings have no Chat AppId, and
 * clears it once one is set.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Update also runs in the editor, so the warning shows without entering Play mode.
/// </summary>
[ExecuteInEditMode]
public class ChatAppIdCheckerUI : MonoBehaviour
{
    public Text Description;

    public void Update()
    {
        if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
        {
            this.Description.text = "<Color=Red>WARNING:</Color>\nPlease setup a Chat AppId in the PhotonServerSettings file.";
        }
        else
        {
            this.Description.text = string.Empty;
        }
    }
}
