/*
 * Settings dialog: restores the graphics-quality dropdown and auto-quality toggle from PlayerPrefs
 * when it starts, and writes them back whenever either control changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{

    public Dropdown graphicsQualityDD;
    public Toggle autoGqToggle;
    

    // Use this for initialization
    void Start()
    {
        RememberLastSettings();
    }

    void RememberLastSettings()
    {
        //set last graphics quality

        if (PlayerPrefs.HasKey(ConstantIdentifiers.Graphics_Quality_Pref))
        {
            int i = PlayerPrefs.GetInt(ConstantIdentifiers.Graphics_Quality_Pref);
            graphicsQualityDD.value = i;
        }
        else
        {
            // Without a saved value, the dropdown starts at index 3.
            graphicsQualityDD.value = 3; // high
        }

        //set auto gq tigle

        if (PlayerPrefs.HasKey(ConstantIdentifiers.Auto_Graphics_Quality_Pref))
        {
            int i = PlayerPrefs.GetInt(ConstantIdentifiers.Auto_Graphics_Quality_Pref);
            // The toggle is stored as an int, with 1 meaning on and any other value off.
            if (i == 1)
            {
                autoGqToggle.isOn = true;
            }
            else
            {
                autoGqToggle.isOn = false;
            }
        }
        else
        {
            autoGqToggle.isOn = false;

        }
    }

    public void GQDropdown_OnValueChange()
    {
        Debug.Log("Dropdown Value Changed Now to: " + graphicsQualityDD.value);
        // The dropdown's option index is stored directly as the preference value.
        PlayerPrefs.SetInt(ConstantIdentifiers.Graphics_Quality_Pref, graphicsQualityDD.value);
    }

    public void AutoGQ_OnValueChange()
    {
        if (autoGqToggle.isOn)
        {
            // Stores 1 for on and 0 for off, matching what RememberLastSettings reads back.
            PlayerPrefs.SetInt(ConstantIdentifiers.Auto_Graphics_Quality_Pref, 1);
        }
        else
        {
            PlayerPrefs.SetInt(ConstantIdentifiers.Auto_Graphics_Quality_Pref, 0);
        }
    }
}
