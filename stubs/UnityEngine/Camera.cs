// Stand-in for the Unity engine: Camera (orthographic, over the host's screen size; nothing is drawn).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The camera of the object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }

        // Screen pixels (origin bottom left) to the world plane the camera looks at; z is the distance in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return new Vector3(
                p.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                p.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                p.z + position.z);
        }
    }
}
