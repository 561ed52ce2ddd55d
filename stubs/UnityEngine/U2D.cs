// Stand-in for UnityEngine.U2D: the sprite atlas asset (no packing).
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
