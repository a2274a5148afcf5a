/*
 * Main-menu buttons: toggling the settings dialog, and Play, which shows an ad and loads the
 * selection scene through the loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject settingsDialog;

    public void OpenSettingsDialog()
    {
        settingsDialog.SetActive(true);
    }
    public void CloseSettingsDialog()
    {
        settingsDialog.SetActive(false);
    }
    public void Play()
    {
        AdInitializer.ShowStartButtonPressAdd();
        // The target scene is passed by pref key before the loading scene opens.
        PlayerPrefs.SetString("MASHSceneToLoadName", "SelectionScene");
        SceneManager.LoadScene("MASHInGameLoading");

    }
}
