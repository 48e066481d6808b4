/*
 * Follows a target horizontally with SmoothDamp, keeping the camera's y and z, and can clamp x so
 * the view stays within a background renderer's width. Start measures the main camera's world
 * width between the screen's left and right pixel edges. It then sets the right limit from the
 * background's size, with the starting position as the left limit.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
    /// ATTACH THIS SCRIPT TO THE CAMERA IN THE SCENE
    Vector2 m_velocity;
    [SerializeField] float m_smoothTimeY;
    [SerializeField] float m_smoothTimeX;
    [SerializeField] GameObject m_target;
    [SerializeField] private bool bounds;
    [SerializeField] private Vector3 m_minCameraPos;
    [SerializeField] private Vector3 m_maxCameraPos;
    [SerializeField] private Transform m_startPos;
    [SerializeField] private Transform m_endPos;
    [SerializeField] private Renderer m_BGRenderer;
    private Vector3 m_newPosition;
    // Use this for initialization
    void Start()
    {
        m_minCameraPos = transform.position;
        m_newPosition = transform.position;
        Vector3 topLeftPixel = Vector3.zero;
        Vector3 topRightPixel = new Vector3(Screen.width, 0, 0);
        float cameraWidth = Vector3.Distance(ToWorldSpace(topLeftPixel, Camera.main), ToWorldSpace(topRightPixel, Camera.main));
        // Example: background 30 wide, view 10 wide, start x 0 gives a maximum x of 20.
        m_maxCameraPos.x = m_minCameraPos.x + (m_BGRenderer.bounds.size.x - cameraWidth);
    }

    void FixedUpdate()
    {
        m_newPosition.x = Mathf.SmoothDamp(transform.position.x, m_target.transform.position.x, ref m_velocity.x, m_smoothTimeX);
        transform.position = new Vector3(m_newPosition.x, transform.position.y, transform.position.z);
        if (bounds)
        {
            // Clamping follows the damped move, and assigning m_newPosition resets y and z to the
            // values captured in Start.
            m_newPosition.x = Mathf.Clamp(transform.position.x, m_minCameraPos.x, m_maxCameraPos.x);
            transform.position = m_newPosition;
        }
    }
    public static Vector3 ToWorldSpace(Vector3 screenSpaceCoordinates, Camera camera)
    {
        return camera.ScreenToWorldPoint(screenSpaceCoordinates);
    }
}
