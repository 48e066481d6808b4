/*
 * Keeps a camera behind and above a target, running after Update so the target has already moved.
 * Yaw and height ease toward the target's yaw and its height plus an offset. The horizontal
 * position is placed directly at the set distance behind along the smoothed yaw, and the camera
 * then looks at the target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10;
    public float height = 5;
    public float heightDamping = 2;
    public float rotationDamping = 3;

    void LateUpdate()
    {
        if (!target)
            return;

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damping times frame time is the fraction of the gap closed each frame. For example,
        // rotationDamping 3 at 60 fps closes 5% of the angle gap. LerpAngle takes the short way
        // around 360.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        transform.position = target.position;
        // The distance is kept in the horizontal plane; height is then overwritten separately with
        // the smoothed value.
        transform.position -= currentRotation * Vector3.forward * distance;

        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        transform.LookAt(target);
    }
}
