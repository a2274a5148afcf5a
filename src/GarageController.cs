/*
 * Drives the garage scene. A walking player entering a vehicle trigger marks that vehicle as the
 * candidate and shows the selection panel. SelectVehicle saves the candidate's index and fades
 * into a colour-selection view with an orbit camera, and GoBackToGarage fades back to the walking
 * view. The panels are kept mutually exclusive by hiding all of them before showing one. Both
 * transitions do the swap 1.5 s into a camera fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GarageController : MonoBehaviour
{
    #region Singleton

    public static GarageController Instance { get; private set; }

    void Awake()
    {
        // A duplicate only logs; it is not destroyed, and Instance keeps the first controller.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("Found another instance of GarageController");
        }
    }

    #endregion

    public GarageVehicleProps[] _vehicles;
    public GameObject vehicleSelPanel;
    public GameObject colorSelPanel;
    public GameObject enviromentSelPanel;
    public GameObject partnerSelPanel;

    public Camera _colorSelCam;
    public Camera _mainCamera;
    public GameObject _player;
    public GameObject _joystickBase;
    public GameObject _joystickHandle;

    GameObject selectedVehicle;

    GarageVehicleProps aboutToSelectVehicle;

    public GarageVehicleProps AboutToSelectVehicle { get { return aboutToSelectVehicle; } }

    // Use this for initialization
    void Start()
    {

        // Falls back to the Player tag when no player is assigned.
        if (!_player)
        {
            _player = GameObject.FindGameObjectWithTag("Player");
        }

        DeavtiveAllPanels();
    }

    public IEnumerator CameraFadeCoroutine()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(1.0f, 1.0f);

        yield return new WaitForSeconds(1.0f);
        iTween.CameraFadeTo(0f, 1.0f);
    }

    public void CameraFade()
    {
        StartCoroutine(CameraFadeCoroutine());
    }

    /// <summary>
    /// Needs aboutToSelectVehicle to be set. The 1.5 s wait lands inside the fade, before the
    /// cameras and panels are swapped.
    /// </summary>
    public IEnumerator ColorSelectionCoroutine()
    {
        CameraFade();

        yield return new WaitForSeconds(1.5f);
        DeavtiveAllPanels();

        _mainCamera.gameObject.SetActive(false);
        DisableJoystick();
        _player.SetActive(false);
        colorSelPanel.SetActive(true);
        colorSelPanel.GetComponent<VehicleColorSelection>().SetTargetVehicle(aboutToSelectVehicle.vehicle);
        _colorSelCam.gameObject.SetActive(true);

        Transform vehicleColSelCam = aboutToSelectVehicle.colorSelCamPosition;

        _colorSelCam.transform.position = vehicleColSelCam.position;
        _colorSelCam.transform.rotation = vehicleColSelCam.rotation;

        // Points the orbit camera at the chosen vehicle so dragging rotates around it.
        _colorSelCam.GetComponent<DragMouseOrbit>().target = aboutToSelectVehicle.vehicle.transform;

    }

    public void DeavtiveAllPanels()
    {
        vehicleSelPanel.SetActive(false);
        colorSelPanel.SetActive(false);
        enviromentSelPanel.SetActive(false);
        partnerSelPanel.SetActive(false);
    }

    public void GoBackToGarage()
    {
        StartCoroutine(GoBackToGarageCoroutine());
    }
    IEnumerator GoBackToGarageCoroutine()
    {
        CameraFade();

        yield return new WaitForSeconds(1.5f);
        DeavtiveAllPanels();

        vehicleSelPanel.SetActive(true);

        _player.SetActive(true);

        EnableJoystick();

        _mainCamera.gameObject.SetActive(true);
        _colorSelCam.gameObject.SetActive(false);
    }

    /// <summary>
    /// Matches by GameObject reference and loops without a break, so the last matching entry wins.
    /// No match, or a null argument, leaves the previous candidate unchanged.
    /// </summary>
    public void SetAboutToSelectVehicle(GameObject _vehicleHavingPlayerInItsTrigger)
    {
        if (_vehicleHavingPlayerInItsTrigger != null)
        {

            Debug.Log("About to select vehicle" + _vehicleHavingPlayerInItsTrigger.name);

            foreach (GarageVehicleProps v in _vehicles)
            {
                Debug.Log("CHECKING vehicle" + v.vehicle.name);
                if (v.vehicle.Equals(_vehicleHavingPlayerInItsTrigger))
                {
                    aboutToSelectVehicle = v;
                    Debug.Log("ATS vehicle is selected successfully");
                }
            }
        }
        else
        {
            Debug.Log("Couldn't select vehicle is selected successfully");
        }
    }

    public void SelectVehicle()
    {
        if (aboutToSelectVehicle != null)
        {
            // i counts positions in _vehicles, and that position is what gets saved under
            // Selected_Vehicle.
            int i = 0;
            foreach (GarageVehicleProps v in _vehicles)
            {

                // GarageVehicleProps does not override Equals, so this compares references.
                if (v.Equals(aboutToSelectVehicle))
                {
                    Debug.Log("Selecting vehicle no : " + i);
                    PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Vehicle, i);
                    PlayerPrefs.Save();

                    selectedVehicle = v.vehicle;
                    break;
                }

                i++;
            }
            // The colour-selection transition starts even when no entry matched.
            StartCoroutine(ColorSelectionCoroutine());
        }
    }

    public Transform GetColorSelCameraPosition(GameObject vehicle)
    {
        foreach (GarageVehicleProps v in _vehicles)
        {
            // Returns the first match, or null when the vehicle is not listed.
            if (v.vehicle.Equals(vehicle))
            {
                return v.colorSelCamPosition;
            }
        }

        return null;
    }

    public void ShowVehicleSelPanel()
    {
        DeavtiveAllPanels();
        vehicleSelPanel.SetActive(true);
    }

    public bool IsVehicleSelectPanelEnabled()
    {
        // activeInHierarchy is false when an inactive parent hides the panel, even if the panel
        // itself is set active.
        return vehicleSelPanel.activeInHierarchy;
    }

    public void ShowEnviromentSelPanel()
    {
        DeavtiveAllPanels();
        enviromentSelPanel.SetActive(true);
    }

    public void ShowPartnerSelPanel()
    {
        DeavtiveAllPanels();
        partnerSelPanel.SetActive(true);
    }

    void DisableJoystick()
    {
        // Zero alpha hides the joystick images without deactivating their objects.
        _joystickBase.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        _joystickHandle.GetComponent<Image>().color = new Color(255, 255, 255, 0);
    }
    void EnableJoystick()
    {
        _joystickBase.GetComponent<Image>().color = new Color(255, 255, 255, 255);
        _joystickHandle.GetComponent<Image>().color = new Color(255, 255, 255, 255);
    }
}

/// <summary>
/// Serializable so the garage's vehicle list can be filled in the inspector.
/// </summary>
[System.Serializable]
public sealed class GarageVehicleProps
{
    [SerializeField]
    public string name;
    [SerializeField]
    public GameObject vehicle;
    [SerializeField]
    public Transform colorSelCamPosition;
}
