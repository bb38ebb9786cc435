/*
 * Clickable entry that stores a channel name, shows it, and opens that channel in the scene's
 * ChatGui when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ChannelSelector : MonoBehaviour, IPointerClickHandler
{
    public string Channel;


    public void SetChannel(string channel)
    {
        this.Channel = channel;
        // Uses the first Text found on this object or its children.
        this.GetComponentInChildren<Text>().text = this.Channel;
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<ChatGui>().ShowChannel(this.Channel);
    }
}
