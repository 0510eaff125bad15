/*
 * Holds a teddy's 2D position and a 3D bounding box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Boogeyman
{
    class teddy
    {
        public Vector2 Position;
        /// <summary>
        /// The constructor leaves this at its default, with Min and Max both zero.
        /// </summary>
        public BoundingBox Boundry;

        public teddy(Vector2 position)
        {
            Position = position;
        }
    }
}
