/*
 * Stores the chosen environment index (0 city, 1 offroad, 2 desert) in PlayerPrefs, then leaves
 * through a loading scene. GameplayManager later reads that index to pick its level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class EnviromentSelection : MonoBehaviour {
    public void SelectCityEnviroment()
    {
        PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Enviroment, 0);
        PlayerPrefs.Save();

        GotoGameplay();
    }
    public void SelectOffroadEnviroment()
    {
        PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Enviroment, 1);
        PlayerPrefs.Save();

        GotoGameplay();
    }
    public void SelectDesertEnviroment()
    {
        PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Enviroment, 2);
        PlayerPrefs.Save();
        GotoGameplay();
    }

    public void GotoGameplay()
    {
        // The target scene name is written under a pref key before the intermediate loading scene
        // is opened.
        PlayerPrefs.SetString("MASHSceneToLoadName", "Gameplay");
        SceneManager.LoadScene("MASHInGameLoading");
    }

    public void CloseEnvDialog()
    {
        this.gameObject.SetActive(false);
    }
}
