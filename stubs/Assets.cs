// Stand-ins for the asset-store packages that the scripts use: the car controller's camera and
// settings (RCC_Camera, RCC_Settings), the traffic spawner (TSTrafficSpawner) and the minimap
// (MapCanvasController, MapMarker). They hold what the scripts set and follow the player's bus.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;

    void LateUpdate()
    {
        if (playerCar)
            transform.position = playerCar.position + new Vector3(0, 4, -8);
    }
}

public class RCC_Settings
{
    static RCC_Settings instance;
    public static RCC_Settings Instance => instance ??= new RCC_Settings();
    public bool useAccelerometerForSteering, useSteeringWheelForSteering;
}

public class TSTrafficSpawner : MonoBehaviour
{
    public int Amount;
}

public class MapCanvasController : MonoBehaviour
{
    public static MapCanvasController Instance;
    public Transform playerTransform;

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        if (playerTransform)
            transform.position = playerTransform.position;
    }
}

public class MapMarker : MonoBehaviour
{
    public void hide()
    {
        enabled = false;
    }
}
