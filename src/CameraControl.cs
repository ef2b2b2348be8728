/*
 * Moves the camera rig toward the mean position of all active objects tagged Player, smoothing the
 * motion each physics step. The target list is filled one second after Awake and filled again when
 * a listed object has been destroyed. SetStartPositionAndSize instead snaps the position at once
 * and sets the child camera's orthographic size so every active target fits, with a border and a
 * lower limit.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever CameraControl woke last.
    /// </summary>
    public static CameraControl Instance;
    public float m_DampTime = 0.2f;
    public float m_ScreenEdgeBuffer = 4f;
    public float m_MinSize = 6.5f;
    [HideInInspector] public GameObject[] m_Targets;
    private Camera m_Camera;
    private float m_ZoomSpeed;
    private Vector3 m_MoveVelocity; 
    private Vector3 m_DesiredPosition;
    void Awake()
    {
        Instance = this;
        m_Camera = GetComponentInChildren<Camera>();
        // Players that exist one second after Awake are found; ones added later are picked up only
        // when a destroyed target sets off a new search.
        Invoke("FindPlayer", 1f);
    }
    void FindPlayer()
    {
        m_Targets = GameObject.FindGameObjectsWithTag("Player");
    }
    /// <summary>
    /// FixedUpdate can run before FindPlayer does, while m_Targets is still null: the camera
    /// holds still until then.
    /// </summary>
    void FixedUpdate()
    {
        if (m_Targets != null)
            Move();
    }
    void Move()
    {
        FindAveragePosition();
        // m_MoveVelocity carries the current speed from one SmoothDamp call to the next, so it has
        // to live in a field; the position settles over roughly m_DampTime seconds.
        transform.position = Vector3.SmoothDamp(transform.position, m_DesiredPosition, ref m_MoveVelocity, m_DampTime);
    }
    void FindAveragePosition()
    {
        Vector3 averagePos = new Vector3();
        int numTargets = 0;
        for (int i = 0; i < m_Targets.Length; i++)
        {
            // A destroyed target throws here and causes the tags to be searched again; the average
            // is then taken over the new array.
            try {
                if (!m_Targets[i].gameObject.activeSelf)
                {
                    continue;
                }
            }
            catch
            {
                FindPlayer();
                FindAveragePosition();
                return;
            }
            averagePos += m_Targets[i].transform.position;
            numTargets++;
        }
        // With no active targets the desired position stays at the origin (0,0,0).
        if (numTargets > 0)
        {
            averagePos /= numTargets;
        }

        m_DesiredPosition = averagePos;
    }
    void Zoom()
    {
        float requiredSize = FindRequiredSize();
        m_Camera.orthographicSize = Mathf.SmoothDamp (m_Camera.orthographicSize, requiredSize, ref m_ZoomSpeed, m_DampTime);
    }
    float FindRequiredSize()
    {
        Vector3 desiredLocalPos = transform.InverseTransformPoint(m_DesiredPosition);
        float size = 0f;
        for (int i = 0; i < m_Targets.Length; i++)
        {
            if (!m_Targets[i].gameObject.activeSelf)
                continue;
            Vector3 targetLocalPos = transform.InverseTransformPoint(m_Targets[i].transform.position);
            Vector3 desiredPosToTarget = targetLocalPos - desiredLocalPos;
            size = Mathf.Max (size, Mathf.Abs (desiredPosToTarget.y));
            // Horizontal distance is divided by the aspect ratio to compare it with the
            // half-height: a target 16 units to the side at aspect 2 needs size 8.
            size = Mathf.Max (size, Mathf.Abs (desiredPosToTarget.x) / m_Camera.aspect);
        }
        size += m_ScreenEdgeBuffer;
        // Example: a largest offset of 1 plus the 4 buffer gives 5, which is raised to the 6.5
        // minimum.
        size = Mathf.Max (size, m_MinSize);
        return size;
    }
    public void SetStartPositionAndSize()
    {
        FindAveragePosition();
        transform.position = m_DesiredPosition;
        m_Camera.orthographicSize = FindRequiredSize();
    }

}
