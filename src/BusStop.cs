using UnityEngine;

/// <summary>The trigger of a stop in GamePlayController's Missions.</summary>
public class BusStop : MonoBehaviour
{
    public bool lastStop;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;
        if (lastStop)
            GamePlayController.MissionComplete = true;
        else
            GamePlayController.ShowNextStop = true;
    }
}
