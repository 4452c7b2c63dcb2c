/*
 * Each LateUpdate turns the angle by speed degrees a second and sets the camera distance units
 * from the bus, height above it: after 3 s at 30, angle 90 puts it 10 along +x.
 */
using UnityEngine;

/// <summary>Orbits the camera around the bus that its RCC_Camera follows.</summary>
public class RotateAroundCam : MonoBehaviour
{
    public float speed = 30, distance = 10, height = 4;
    float angle;

    void LateUpdate()
    {
        Transform bus = GetComponent<RCC_Camera>().playerCar;
        angle += speed * Time.deltaTime;
        float radians = angle * System.MathF.PI / 180;
        transform.position = bus.position + new Vector3(System.MathF.Sin(radians) * distance, height, System.MathF.Cos(radians) * distance);
    }
}
