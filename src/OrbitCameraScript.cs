/*
 * Rotates this camera around Target while the left mouse button is held, turning mouse deltas into
 * yaw and pitch, then re-aims at the target.
 */
using UnityEngine;

public class OrbitCameraScript : MonoBehaviour {

    public GameObject Target;
    public float yminLimit = -.1f;
    public float ymaxLimit = .1f;

    public float RotateAmount = 15.0f;

    void LateUpdate()
    {
        OrbitCamera();
    }

    public void OrbitCamera()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 target = Target.transform.position;
            Debug.Log("target" +target);
            // At RotateAmount 15, a Mouse X of 0.5 gives 7.5 degrees of yaw.
            float y_rotate = Input.GetAxis("Mouse X") * RotateAmount;
            float x_rotate = Input.GetAxis("Mouse Y") * RotateAmount;

            OrbitCamera(target, y_rotate, x_rotate);
        }
    }

    public void OrbitCamera(Vector3 target, float y_rotate, float x_rotate)
    {
        Vector3 currentRotation = this.transform.eulerAngles;

        // Clearing roll first keeps right horizontal, so the pitch axis stays level.
        currentRotation.z = 0;
        this.transform.eulerAngles = currentRotation;
            
        // Yaw is around world up and pitch around the camera's left, then LookAt re-aims at the target.
        this.transform.RotateAround(target, Vector3.up, y_rotate);
        this.transform.RotateAround(target, -this.transform.right, x_rotate);
        this.transform.LookAt(target);
    }
}
