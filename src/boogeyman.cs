using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Boogeyman
{
#region "Variable Types"
    class CameraZoomState
    {
        public bool A_Pressed;
        public bool B_Pressed;
        public bool Is_Zoomed;  //Controls the Zoom Camera Effect
        public int Move_Speed;  //Vertical speed that the player moves
        public int Image;       //Identifies which image to draw
        public int Move_Duration;
        public int Move_Amount;     //Number of pixels to move each frame
        public float Zoom_Timer;    //Counts down (In Seconds) till Zoom expires and regular Camera is back in play.

        /// <summary>
        /// This is the limit that Move_Duration counts against.
        /// </summary>
        public int Duration_Max = 50;   //Number of frames a move action will last
        public int Speed_Dpad = 5;      //Horizontal Speed a player can move while stopped and using the Dpad
        public int Speed_LS = 10;       //Horizontal Speed a player can move while walking and using the Left Analogue Stick
        public float Zoom_Timer_Max = 20f;  //How many Seconds the Zoom Camera Effect lasts

        public float Scale;     //Image Scale
        public float Width;     //Width of Sprite
    };

    class MusicFader
    {
        public float Volume;
        public bool Increasing = true;
        /// <summary>
        /// Wait starts at Wait_Max, so a fade begins with a full wait.
        /// </summary>
        public int Wait = 300;
        public int Wait_Max = 300;
    }

    class capture   //used for when user captures the boogeyman
    {
        public bool Active;
        public bool Is_Paused;
        public float Y;
        public float Rotation;
        public int Stage;
        public int Counter;
        public float Head_Scale = 1;
        public float HandL_Scale = 1;
        public float HandR_Scale = 1;

        /// <summary>
        /// Builds an active capture starting at height y. The parameterless form leaves it
        /// inactive.
        /// </summary>
        public capture(float y)
        {
            Active = true;
            Y = y;
        }

        public capture()
        {
        }
    }

    class boogey
    {
        public Vector2 Position;        //Player Position
        public Vector2 Shake;           //Shake Vector
        public Vector2 Old_Position;
        public float Rotation;          //Player Rotation
        public float Rotation_Target;
        public float Capture;           //Capture Level
        public float White;             //White Level
        public float Screen;            //Screen Level
        public float Distance;          //Distance From Start Monster Level
        public float Black;             //fade black

        /// <summary>
        /// Each level below is compared against its own _Max or fade threshold here.
        /// </summary>
        public float Capture_Max = 120; //Failure Limit
        public float Eye_Fade = 60;     //Fade When to show Eyes Level
        public float White_Max = 180;   //White Ending
        public float Screen_Max = 120;  //Screen Ending
        public float Black_Max = 120;    //fade black

        public BoundingSphere Boundry; //Collision around player
    }

    class Child
    {
        public bool Is_Captured;                            //Is Getting Captured By boogey
        public int Eye_X;                                   //Current Eye Level
        public int Eye_Target;                              //Target Eye Level
        public int Eye_Delay;                               //Random Wait Time To Eye Blinks / Moves
        public int Hand_Delay;                              //Random Wait Time To Hand Normal / Down
        public int Hand_Target;                             //Target Height Of Hands
        public Vector2 Position;                            //Position Of Kid
        public Vector2 Shake;                               //Shake Vector
        public float Hands;                                 //Current Height of Hands
        public Color Sheet_Color = MyMath.Color_Pastel();   //Color of Sheet
        public Color Shirt_Color = MyMath.Color_Pastel();   //Color of Shirt
        public BoundingBox Boundry;                         //Boundry Of Kid
        
        public Child(Vector2 position)
        {
            Position = position;
            // A random start staggers when each child first blinks, so the children never blink in
            // step.
            Eye_Delay = MyMath.GetRandomInteger(0, 150);
            Hand_Delay = MyMath.GetRandomInteger(60, 300);
            Hand_Target = 0;

            // The box is 72 by 122 pixels, centred on the child. Z is 0 on both corners because
            // the game only checks in 2D.
            Boundry.Min = new Vector3(position.X - 36, position.Y - 61, 0);
            Boundry.Max = new Vector3(position.X + 36, position.Y + 61, 0);
        }
    }

    class light
    {
        public Vector2 Position;        //Position Of Light
        public Vector2 Target_Position; //Position That Light Is Heading Towards
        public float Speed;             //Speed Of the Light
        public float Radius;            //Radius Of The Light
        public float Scale;             //Scale Of Texture For The Light

        public BoundingSphere Boundry;  //Boundry For Collision

        public light(float speed, float scale)
        {
            Speed = speed;
            Scale = scale;
            // Collision radius is 80% of the scaled texture radius, so a light must overlap a
            // little before it counts. At scale 1 this is 226 * 0.8 = 180.8 pixels.
            Radius = 226 * scale * 0.8F;
            // The target is drawn from the same range as the start position, which keeps a margin
            // of 128 pixels left and right and 72 top and bottom.
            Target_Position = new Vector2(MyMath.GetRandomInteger(128, 1152), MyMath.GetRandomInteger(72, 648));
            Boundry.Radius = Radius;
            // Rerolls the start until the light lies more than 43 + Radius + 200 pixels from (170,
            // 606). This keeps a 200 pixel gap around that point, so at scale 1 the light starts
            // at least 423.8 pixels away. A large scale can make this loop run long or never end.
            do
            {
                Position = new Vector2(MyMath.GetRandomInteger(128, 1152), MyMath.GetRandomInteger(72, 648));
            }
            while (Vector2.Distance(Position, new Vector2(170, 606)) < 43 + Radius + 200);
        }
    }

    class popup
    {
        public bool Active;         //Pop-up Enabled?
        public Vector2 Position;    //Position of Pop-up
        public int Stage;
        public float Scale = 0.8F;  //Scale of Image
        public Texture2D Image;     //Texture of Image
        
        public popup(Texture2D image, Vector2 position) //Constructor Active and Set Texture and Position
        {
            Active = true;
            Image = image;
            Position = position;
        }

        public popup()
        {
        }
    }

    class highscore
    {
        public bool Active;         //Currently Showing Highscores
        public bool New;            //Does Boogeyman Have a new high score
        public bool Entered;        //Has Boogeyman been entered into the High Scores
        public IAsyncResult Keyboard_Result; // The result of the keyboard input
        /// <summary>
        /// All three arrays hold 10 rows that are matched by index. Score starts as ten nulls until
        /// it is filled.
        /// </summary>
        public string[] Display = new string[10];       // Text of what you would see on screen
        public float[] Scale = new float[10];           //Scale of Text object at row "x"
        public score[] Score = new score[10];           //Hold Your high Scores

        public highscore(bool active)  //Constructor - set using passed parameter active
        {
            Active = active;
        }
    }

    class scare
    {
        public bool Active;  //Check if scare should be running or not
        public int Timer;  //countdown to random on screen scares
    }

    class Sparkle
    {
        public Vector2 Position;    //Position of Star
        public Vector2 Direction;   //Velocity of Star
        public float Rotation;      //Star Rotation
        /// <summary>
        /// Starts at 0 and is not set here. Life_Max gives the upper limit.
        /// </summary>
        public float Life;          // 0-60 Left
        public float Life_Max = 60; //amount of life
        
        public Sparkle(Vector2 position)  //// sets star, give the initial set up values 
        {
            Position = position;
            // The angle runs from 0 to 365 degrees, so a few angles overlap the start of the
            // circle. The speed is any float from 0 to 10, so a star may hardly move.
            Direction = MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0, 365))) * MyMath.GetRandomFloat(0, 10);
            Rotation = MathHelper.ToRadians(MyMath.GetRandomInteger(0, 359));
        }
    }

#endregion

#region "My Math"

    static class MyMath //our math functions
    {
        static Random randomize = new Random();
       
        /// <summary>
        /// get angle of a vector
        /// </summary>
        public static float GetAngle(Vector2 Vector)
        {
            // 0 points up the screen, which is -Y, and the angle grows clockwise. For example (1,
            // 0) gives pi/2. This is the inverse of GetVector.
            return (float)Math.Atan2(Vector.X, -Vector.Y);
        }

        /// <summary>
        /// get vector of an angle
        /// </summary>
        public static Vector2 GetVector(float Angle)
        {
            // The unit vector for an angle using the same up-is-zero, clockwise rule as GetAngle.
            // For example 0 gives (0, -1).
            return new Vector2((float)Math.Sin(Angle), -(float)Math.Cos(Angle));
        }

        /// <summary>
        /// just subtracting Target with Source gives the vector between both, we call it point
        /// </summary>
        public static Vector2 PointTo(Vector2 Source, Vector2 Target)
        {
            // If Source equals Target, the difference is zero and Normalize leaves NaN components.
            Target -= Source;
            Target.Normalize();
            return Target;
        }

        /// <summary>
        /// GetRandomInteger
        /// </summary>
        public static int GetRandomInteger(int Min, int Max)
        {
            // Random.Next excludes its upper bound, so 1 is added to make Max reachable. Max equal
            // to int.MaxValue would overflow.
            return randomize.Next(Min, Max+1); //inclusive
        }
        
        /// <summary>
        /// GetRandomDouble
        /// </summary>
        public static double GetRandomDouble()
        {
            return randomize.NextDouble();
        }

        /// <summary>
        /// random float between a and b
        /// </summary>
        public static float GetRandomFloat(float a, float b)
        {
            // Gives a uniform value in [a, b).
            return MathHelper.Lerp(a, b, (float)randomize.NextDouble());
        }

        /// <summary>
        /// Keep an angle within the range 0-359
        /// except rounds 360 down to 0
        /// </summary>
        /// <param name="angle">angle to wrap, in degrees</param>
        /// <returns>the wrapped angle</returns>
        public static float WrapAngle360(float angle)
        {
            // Only one turn is added or taken away, so the input must lie within [-360, 720).
            // Values outside that range come back still out of range.
            if (angle < 0)
                angle += 360f;
            if (angle >= 360f)
                angle -= 360f;
            return angle;
        }
        
        /// <summary>
        /// Turn from current angle towards desired angle, but do it slowly.
        /// </summary>
        /// <param name="currentAngle">Current angle</param>
        /// <param name="desiredAngle">Desired angle</param>
        /// <param name="turnSpeed">max amount of change per Update()</param>
        /// <returns>new angle</returns>

        public static float Turn(float currentAngle, float desiredAngle, float turnSpeed)
        {
            // The difference is wrapped to (-pi, pi] so the turn always takes the shorter way
            // around. This works in radians, unlike WrapAngle360.
            float difference = MathHelper.WrapAngle(desiredAngle - currentAngle);
            // Clamping limits each step to turnSpeed, so the angle closes in over several updates.
            // Once the difference is smaller than turnSpeed, the angle lands exactly on the
            // target.
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);
            return MathHelper.WrapAngle(currentAngle + difference);
        }      

        /// <summary>
        /// get a pastel colored item
        /// </summary>
        public static Color Color_Pastel()
        {
            // Each channel is 128 to 255 and the upper bound is exclusive, which keeps every
            // colour light.
            return new Color((byte)randomize.Next(128, 256), (byte)randomize.Next(128, 256), (byte)randomize.Next(128, 256));
        }

        /// <summary>
        /// get a random colored item
        /// </summary>
        public static Color Color_All()
        {
            // The upper bound 256 is exclusive, so the cast to byte never wraps.
            return new Color((byte)randomize.Next(0, 256), (byte)randomize.Next(0, 256), (byte)randomize.Next(0, 256));
        }

    }

#endregion

}
