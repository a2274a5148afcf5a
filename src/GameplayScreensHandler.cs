using UnityEngine;

public class GameplayScreensHandler : MonoBehaviour
{
    public GameObject levelCompleteScreen;
    public GameObject levelFailedScreen;

    // Both pause the game, so neither the countdown nor drift scoring goes on behind a result
    // screen.
    public void LevelDidCompletedNonStatic()
    {
        levelCompleteScreen.SetActive(true);
        Time.timeScale = 0;
    }

    public void LevelDidFailedNonStatic()
    {
        levelFailedScreen.SetActive(true);
        Time.timeScale = 0;
    }
}
