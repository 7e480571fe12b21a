// Stand-in for the analytics service, which is not rebuilt here: it only prints each event.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public void pSetEventStr(string eventName)
    {
        Debug.Log("analytics: " + eventName);
    }
}
