using Microsoft.Xna.Framework;

namespace WelleLix
{
    /// <summary>
    /// An explosion in the world. Game1 spawns a projectile at its position each frame until
    /// lifeTime, counted down in frames, falls below zero. type 0 is a missile's hit, 1 a
    /// craft's.
    /// </summary>
    public class Explosion
    {
        public int lifeTime;
        public Vector3 position;
        public int type;

        public Explosion(int lifeTime, Vector3 position, int type)
        {
            this.lifeTime = lifeTime;
            this.position = position;
            this.type = type;
        }
    }
}
