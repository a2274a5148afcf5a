using UnityEngine;
using UnityEngine.SceneManagement;

// The script of the "MASHInGameLoading" scene.
public class InGameLoading : MonoBehaviour
{
    void Start()
    {
        // MainMenu and EnviromentSelection store the next scene's name under this key.
        SceneManager.LoadScene(PlayerPrefs.GetString("MASHSceneToLoadName"));
    }
}
