// Stand-in for Unity: 2D colliders as plain components. Part of the engine stand-in, not Unity's
// code; there is no physics and no ray casting (the host delivers mouse messages itself).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }
}
