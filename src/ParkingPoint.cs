/*
 * Marks a stop: a Player-tagged collider entering its trigger shows GameManager's door button, and
 * EnablePassengers moves each passenger to the matching slot and activates it.
 */
using UnityEngine;

public class ParkingPoint : MonoBehaviour
{
    public GameObject[] passengers;
    public Transform[] passengersPos;

    public void EnablePassengers()
    {
        for (int i = 0; i < passengers.Length; i++)
        {
            passengers[i].transform.position = passengersPos[i].position;
            passengers[i].SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            GameManager.instance.doorButton.SetActive(true);
    }
}
