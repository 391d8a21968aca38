// Stand-in for Unity's Camera (not the engine): an orthographic mapping from screen points to world points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy &&
                        cam.gameObject.tag == "MainCamera")
                        return cam;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Rotation is ignored here, unlike Unity: the view always faces +z, so rays always
            // point along Vector3.forward.
            Vector3 cam = transform.position;
            return new Vector3(
                cam.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                cam.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
                cam.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0)), Vector3.forward);
        }
    }
}
