using UnityEngine;

/// <summary>
/// Keeps its object at a margin from the screen edges of the main camera: verticalMargin from the
/// left or right edge (verticalEdge), horizontalMargin from the bottom edge. Margins count inward,
/// so a negative margin puts the object off screen. Placed at start, and every frame while
/// enabledWhilePlaying is set.
/// </summary>
public class ScreenRelativePosition : MonoBehaviour
{
    public enum VerticalEdge
    {
        LEFT,
        RIGHT
    }

    public VerticalEdge verticalEdge;
    public float verticalMargin;
    public float horizontalMargin;
    public bool enabledWhilePlaying;

    void Start()
    {
        UpdatePosition();
    }

    void Update()
    {
        if (enabledWhilePlaying)
        {
            UpdatePosition();
        }
    }

    void UpdatePosition()
    {
        Camera mainCamera = Camera.main;
        Vector3 center = mainCamera.transform.position;
        float halfHeight = mainCamera.orthographicSize;
        float halfWidth = halfHeight * mainCamera.aspect;

        Vector3 position = transform.position;
        if (verticalEdge == VerticalEdge.LEFT)
            position.x = center.x - halfWidth + verticalMargin;
        else
            position.x = center.x + halfWidth - verticalMargin;
        position.y = center.y - halfHeight + horizontalMargin;
        transform.position = position;
    }
}
