// Stand-in for ChatGui, the chat window of Photon's chat demo, which src/ChannelSelector.cs calls: the window shows
// the channel it is asked for (its name goes into the window's Text). Not Photon's code.
using UnityEngine;
using UnityEngine.UI;

public class ChatGui : MonoBehaviour
{
    public void ShowChannel(string channelName)
    {
        GetComponentInChildren<Text>().text = channelName;
    }
}
