/*
 * Keeps the camera at the offset it had from the target when init ran, easing toward that point
 * each physics step.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public Transform target;
    Vector3 offset;
    public float smoothing = 5.0f;

    public void init(GameObject _target) {
        target = _target.transform;
        offset = transform.position - target.position;
    }

    void FixedUpdate() {
        if (target != null)
        {
            Vector3 targetPos = target.position+offset;

            transform.position = Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime);
        }
    }
}
