// Stand-in for the VehicleCamera camera-rig script: it follows the car tagged MyCar, distance behind
// it and height above it.
using UnityEngine;

public class VehicleCamera : MonoBehaviour
{
    public float distance = 6f;
    public float height = 1.5f;

    void LateUpdate()
    {
        GameObject car = GameObject.FindGameObjectWithTag("MyCar");
        if (car) transform.position = car.transform.position - car.transform.forward * distance + Vector3.up * height;
    }
}
