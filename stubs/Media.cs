// Stand-in for XNA Framework 3.1's video playback (Microsoft.Xna.Framework.Media): the video is
// one blank frame, video.png, shown while the player plays.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState { Stopped, Playing }

    public class Video
    {
        internal readonly Texture2D Frame;

        internal Video(Texture2D frame)
        {
            Frame = frame;
        }
    }

    public class VideoPlayer
    {
        Video video;

        public MediaState State { get; private set; }
        public float Volume { get; set; } = 1.0f;

        public void Play(Video video)
        {
            this.video = video;
            State = MediaState.Playing;
        }

        public void Stop()
        {
            State = MediaState.Stopped;
        }

        /// <summary>The video's frame while it plays, else null.</summary>
        public Texture2D GetTexture() => State == MediaState.Playing ? video.Frame : null;
    }
}
