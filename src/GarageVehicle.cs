/*
 * Trigger on a garage vehicle: when the Player-tagged object enters, it makes the parent
 * GameObject the candidate and shows the selection panel. On exit it hides all panels.
 */
using UnityEngine;

public class GarageVehicle : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            // The parent must be the same GameObject listed in GarageController._vehicles, or no
            // candidate is matched.
            GarageController.Instance.SetAboutToSelectVehicle(transform.parent.gameObject);
            GarageController.Instance.ShowVehicleSelPanel();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            GarageController.Instance.SetAboutToSelectVehicle(null);
            GarageController.Instance.DeavtiveAllPanels();
        }
    }
}
