/*
 * Orbits this camera around target with mouse-drag inertia, scroll-wheel zoom, and a pull-in when
 * Layermask geometry blocks the view. Start seeds yaw and pitch from the current orientation. Each
 * LateUpdate turns drag input into angular velocity, applies it and lets it decay, then clamps
 * pitch and distance. It then places the camera on a sphere around the target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class DragMouseOrbit : MonoBehaviour
{
    public Transform target;
    public LayerMask Layermask;

    public float distance = 5.0f;

    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    public float smoothTime = 2f;

    /// <summary>
    /// Accumulated yaw and pitch in degrees; only pitch is clamped, so yaw can grow without bound.
    /// </summary>
    float rotationYAxis = 0.0f;
    float rotationXAxis = 0.0f;

    float velocityX = 0.0f;
    float velocityY = 0.0f;

    private bool dragging = false;

    // Use this for initialization
    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    /// <summary>
    /// Runs after Update, so any target movement made this frame is already applied. A drag begins
    /// and ends only while no UI object is selected, and the press and release frames add no
    /// velocity.
    /// </summary>
    void LateUpdate()
    {
        if (target)
        {
            if (Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject == null)
            {
                dragging = true;
            }
            else if (Input.GetMouseButtonUp(0) && EventSystem.current.currentSelectedGameObject == null)
            {
                dragging = false;
            }
            else if (Input.GetMouseButton(0) && dragging && EventSystem.current.currentSelectedGameObject == null)
            {
                // Horizontal speed scales with distance: at xSpeed 120, a Mouse X of 1 and
                // distance 5 this adds 12 degrees, while the vertical line adds 2.4.
                velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;
                velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;

            }

            rotationYAxis += velocityX;
            rotationXAxis -= velocityY;
            rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);

            distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
            RaycastHit hit;
            // When geometry on Layermask lies between target and camera, the camera is pulled in
            // to the hit distance.
            if (Physics.Linecast(target.position, transform.position, out hit, Layermask))
            {
                // The pulled-in value stays in distance, so later frames zoom out from it rather
                // than from the earlier setting.
                distance = hit.distance;
            }
            Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            Vector3 position = rotation * negDistance + target.position;

            transform.rotation = rotation;
            transform.position = position;

            // Velocity is applied every frame and only then decays, which gives coasting after
            // release; at 60 fps with smoothTime 2, about 97% remains each frame.
            velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
            velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);
        }
    }

    /// <summary>
    /// Wraps only once by 360 and then clamps, so 370 becomes 10 before the clamp.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
