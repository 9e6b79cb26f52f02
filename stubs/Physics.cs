// A plain stand-in for the Unity engine, written from the game scripts' calls: axis-aligned box
// colliders, rays, spheres, rigid bodies and the character controller.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Boxes ignore rotation and scale, unlike Unity's oriented colliders; Raycast and CheckSphere
    /// see only box colliders; Move only stops on box tops and passes through walls, where Unity's
    /// controller collides on all sides.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public class CharacterController : Collider
    {
        public float height = 2f;

        // Moves the transform, and stops on the top of a box it would sink into.
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            foreach (var box in Physics.Boxes(~0))
                if (from.y >= box.max.y && to.y - height / 2 < box.max.y && to.x >= box.min.x && to.x <= box.max.x && to.z >= box.min.z && to.z <= box.max.z)
                    to.y = box.max.y + height / 2;
            transform.position = to;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector3 force)
        {
            // Velocity changes at once by force / mass * Time.deltaTime; Unity applies the default
            // force mode at the next physics step with the fixed time step.
            if (!isKinematic) velocity = velocity + force / mass * Time.deltaTime;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.GetComponentInParent<Rigidbody>();
    }

    public static class Physics
    {
        internal static IEnumerable<BoxCollider> Boxes(int layerMask) =>
            Engine.objects.SelectMany(g => g.components).OfType<BoxCollider>().Where(b => b.enabled && (layerMask >> b.gameObject.layer & 1) != 0);

        // The nearest enabled box on a layer of the mask; a ray that starts inside a box does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            direction = direction.normalized;
            foreach (var box in Boxes(layerMask))
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    float a = (box.min[i] - origin[i]) / direction[i], b = (box.max[i] - origin[i]) / direction[i];
                    if (float.IsNaN(a) || float.IsNaN(b)) { near = far = -1; break; }
                    if (a > b) (a, b) = (b, a);
                    if (a > near) { near = a; axis = i; }
                    if (b < far) far = b;
                }
                if (near < 0 || near > far || near > hitInfo.distance) continue;
                var normal = new float[3];
                normal[axis] = direction[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + direction * near, normal = new Vector3(normal[0], normal[1], normal[2]), distance = near, collider = box };
            }
            return hitInfo.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Boxes(layerMask).Any(b => Vector3.Distance(position, new Vector3(
                Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z))) <= radius);
    }
}
