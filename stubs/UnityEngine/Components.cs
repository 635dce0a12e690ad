// Stand-in for the Unity engine's Renderer, Collider, Rigidbody and Material: only the switches
// the scripts set on them.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Material : Object
    {
    }
}
