// Stand-in for XNA Framework 3.1's XACT audio (Microsoft.Xna.Framework.Audio): a sound device
// that plays nothing and reads no files. Starting a cue prints "sound <name>"; a cue plays until
// it is stopped.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { Immediate }

    public struct AudioCategory
    {
        internal float Volume;

        public void SetVolume(float volume)
        {
            Volume = volume;
        }
    }

    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
        }

        public AudioCategory GetCategory(string name) => new AudioCategory { Volume = 1 };

        public void Update()
        {
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        public Cue GetCue(string name) => new Cue(name);

        public void PlayCue(string name)
        {
            GetCue(name).Play();
        }
    }

    public class Cue
    {
        readonly string name;

        internal Cue(string name)
        {
            this.name = name;
        }

        /// <summary>True from Play until Stop, paused or not.</summary>
        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }

        public void Play()
        {
            IsPlaying = true;
            Console.WriteLine("sound " + name);
        }

        public void Pause()
        {
            if (IsPlaying) IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }

        public void Stop(AudioStopOptions options)
        {
            IsPlaying = false;
            IsPaused = false;
        }
    }
}
