// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework): the maths types the game computes
// with. The arithmetic is real, since collisions decide wins and losses.
using System;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero => new Vector2(0, 0);

        public float Length() => (float)Math.Sqrt(X * X + Y * Y);

        /// <summary>A zero vector has no direction and becomes NaN, as on the console.</summary>
        public void Normalize()
        {
            float length = Length();
            X /= length;
            Y /= length;
        }

        public static float Distance(Vector2 value1, Vector2 value2) => (value1 - value2).Length();

        public static Vector2 Lerp(Vector2 value1, Vector2 value2, float amount) => value1 + (value2 - value1) * amount;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator *(Vector2 a, float scale) => new Vector2(a.X * scale, a.Y * scale);
        public static Vector2 operator /(Vector2 a, float divider) => new Vector2(a.X / divider, a.Y / divider);
        public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public override bool Equals(object obj) => obj is Vector2 other && this == other;
        public override int GetHashCode() => HashCode.Combine(X, Y);
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3(Vector2 value, float z) : this(value.X, value.Y, z)
        {
        }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Yellow => new Color(255, 255, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color SkyBlue => new Color(135, 206, 235);
        public static Color LightGreen => new Color(144, 238, 144);
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public static class MathHelper
    {
        public static float Lerp(float value1, float value2, float amount) => value1 + (value2 - value1) * amount;

        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);

        public static float ToRadians(float degrees) => degrees * (float)Math.PI / 180f;

        /// <summary>Brings an angle in radians into (-pi, pi].</summary>
        public static float WrapAngle(float angle)
        {
            angle = (float)Math.IEEERemainder(angle, Math.PI * 2);
            if (angle <= -Math.PI) angle += (float)(Math.PI * 2);
            else if (angle > Math.PI) angle -= (float)(Math.PI * 2);
            return angle;
        }
    }

    /// <summary>
    /// Just the two corners, as public fields, so a local box can be filled field by field.
    /// Touching counts as intersecting.
    /// </summary>
    public struct BoundingBox
    {
        public Vector3 Min;
        public Vector3 Max;

        public bool Intersects(BoundingBox box) =>
            Min.X <= box.Max.X && Max.X >= box.Min.X &&
            Min.Y <= box.Max.Y && Max.Y >= box.Min.Y &&
            Min.Z <= box.Max.Z && Max.Z >= box.Min.Z;

        /// <summary>The point of the box nearest the sphere's centre lies within its radius.</summary>
        public bool Intersects(BoundingSphere sphere)
        {
            float x = sphere.Center.X - MathHelper.Clamp(sphere.Center.X, Min.X, Max.X);
            float y = sphere.Center.Y - MathHelper.Clamp(sphere.Center.Y, Min.Y, Max.Y);
            float z = sphere.Center.Z - MathHelper.Clamp(sphere.Center.Z, Min.Z, Max.Z);
            return x * x + y * y + z * z <= sphere.Radius * sphere.Radius;
        }
    }

    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public bool Intersects(BoundingBox box) => box.Intersects(this);

        public bool Intersects(BoundingSphere sphere)
        {
            float x = Center.X - sphere.Center.X, y = Center.Y - sphere.Center.Y, z = Center.Z - sphere.Center.Z;
            float reach = Radius + sphere.Radius;
            return x * x + y * y + z * z <= reach * reach;
        }
    }
}
