using UnityEngine;

namespace Assets.Helpers
{
    public static class Extensions
    {
        //拓展方法  传值变为二维向量
        /**
     * Converts to vector2 on the xz plane. The y component
     * will be used for 2d y.
     */
        public static Vector2 ToVector2xz(this Vector3 v)
        {
            // Drops y, for example (1, 5, 3) becomes (1, 3).
            return new Vector2(v.x, v.z);
        }

    }
}
