// Stand-in for iTween's camera fade: a full-screen black image whose alpha moves to the amount
// over the time.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class iTween
{
    static Image cameraFade;

    public static void CameraFadeAdd()
    {
        if (!cameraFade)
        {
            cameraFade = new GameObject("iTween Camera Fade").AddComponent<Image>();
            cameraFade.color = new Color(0, 0, 0, 0);
        }
    }

    public static void CameraFadeTo(float amount, float time) => cameraFade.DOFade(amount, time);
}
