using UnityEngine;

public class VehicleColorSelection : MonoBehaviour
{
    // The vehicle whose colour this panel changes.
    public GameObject targetVehicle;

    public void SetTargetVehicle(GameObject vehicle)
    {
        targetVehicle = vehicle;
    }
}
