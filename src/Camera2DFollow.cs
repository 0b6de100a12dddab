using UnityEngine;

/// <summary>
/// The runner's main camera. In standard mode it follows the target along x; in chasing and
/// escaping modes it drives the run by moving right on its own. Zooms run on unscaled time, so
/// they work while the game is frozen.
/// </summary>
public class Camera2DFollow : MonoBehaviour
{
    public enum FollowTarget
    {
        HERO,
        ENEMY,
        NONE
    }

    public enum FollowModes
    {
        standard,
        chasing,
        escaping
    }

    public float offsetX;
    public float damping = 0.3f;
    public float runSpeed = 10f;
    public float zoomSpeed = 2f;

    private FollowTarget followTarget = FollowTarget.HERO;
    private FollowModes followMode = FollowModes.standard;
    private CharacterBehaviourScript hero;
    private Camera cameraComponent;
    private float baseCameraSize;
    private float targetCameraSize;
    private float velocityX;

    void Awake()
    {
        cameraComponent = GetComponent<Camera>();
        baseCameraSize = targetCameraSize = cameraComponent.orthographicSize;
    }

    void LateUpdate()
    {
        Vector3 position = transform.position;
        if (followMode != FollowModes.standard)
        {
            position.x += runSpeed * Time.deltaTime;
        }
        else if (followTarget != FollowTarget.NONE)
        {
            position.x = Mathf.SmoothDamp(position.x, Target().position.x + offsetX, ref velocityX, damping);
        }
        transform.position = position;
    }

    void Update()
    {
        if (cameraComponent.orthographicSize != targetCameraSize)
        {
            cameraComponent.orthographicSize = Mathf.MoveTowards(cameraComponent.orthographicSize, targetCameraSize, zoomSpeed * IndependentTime.deltaTime);
        }
    }

    Transform Target()
    {
        if (followTarget == FollowTarget.ENEMY)
            return FindObjectOfType<SpawnerManager>().chasingEnemy.transform;
        if (!hero)
            hero = FindObjectOfType<CharacterBehaviourScript>();
        return hero.transform;
    }

    public void SetFollowTarget(FollowTarget target)
    {
        followTarget = target;
    }

    /// <summary>
    /// Starts a run in this mode.
    /// </summary>
    public void setFollowMode(FollowModes mode)
    {
        followMode = mode;
        velocityX = 0;
    }

    /// <summary>
    /// Switches mode during a run; following eases in from where the camera is.
    /// </summary>
    public void returnToFollowMode(FollowModes mode)
    {
        followMode = mode;
    }

    public void SetBaseCameraSize()
    {
        cameraComponent.orthographicSize = targetCameraSize = baseCameraSize;
    }

    /// <summary>
    /// Zooms to size, gradually or at once.
    /// </summary>
    public void ZoomCamera(float size, bool smooth)
    {
        targetCameraSize = size;
        if (!smooth)
            cameraComponent.orthographicSize = size;
    }
}
