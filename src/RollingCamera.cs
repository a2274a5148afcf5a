/*
 * Intro camera: its Camera and, one second later, its Animator are enabled only when the
 * "RCCCanvas" canvas targets a display other than 0. DisableRollingCam fades through
 * GameplayManager and destroys the camera mid-fade.
 */
using UnityEngine;
using System.Collections;

public class RollingCamera : MonoBehaviour
{
    public float speed = 2.0f;


    void Start()
    {
        if (GameObject.Find("RCCCanvas").GetComponent<Canvas>().targetDisplay != 0)
        {
            GetComponent<Camera>().enabled = true;
        }
        // Invoke finds EnableAnimator by name after one second.
        Invoke("EnableAnimator", 1.0f);
    }

    void Update()
    {
    }

    void EnableAnimator()
    {
        if (GameObject.Find("RCCCanvas").GetComponent<Canvas>().targetDisplay != 0)
        {
            GetComponent<Animator>().enabled = true;
        }
    }

    IEnumerator DisableRollingCamCoroutine()
    {
        StartCoroutine(GameplayManager.Instance.CameraFadeCoroutine());

        // The 1.3 s wait lands inside GameplayManager's fade, so the destroy happens after the
        // screen has gone opaque.
        yield return new WaitForSeconds(1.3f);

        Destroy(this.gameObject);
    }

    void DisableRollingCam()
    {
        StartCoroutine(DisableRollingCamCoroutine());
    }
}
