using System.Collections;
using UnityEngine;

public class BusController : MonoBehaviour
{
    public Transform[] passengersPos;
    public Animator doorAnimator;
    int totalHealth;

    void Start()
    {
        totalHealth = GameManager.instance.vehicleTotalHealth;
    }

    /// <summary>
    /// Closes the door once the passengers have boarded or left. After the pick-up (count 1) the end
    /// point shows, and count moves on so that it shows only once.
    /// </summary>
    public IEnumerator ResumeBus()
    {
        yield return new WaitForSeconds(3);
        doorAnimator.SetBool("OpenDoor", false);
        if (GameManager.instance.count == 1)
        {
            GameManager.instance.count++;
            GameManager.instance.endParkingPoint.gameObject.SetActive(true);
        }
    }

    // Each crash takes one health; at zero the mission fails.
    void OnCollisionEnter(Collision collision)
    {
        GameManager gameManager = GameManager.instance;
        gameManager.vehicleTotalHealth--;
        gameManager.healthBar.fillAmount = (float)gameManager.vehicleTotalHealth / totalHealth;
        if (gameManager.vehicleTotalHealth <= 0)
            gameManager.MissionFail();
    }
}
