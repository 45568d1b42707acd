// Stand-in for Unity's AudioSource and VideoPlayer: playback time advances with frames; what they
// sound or show is kept for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// There is no playOnAwake here, so a clip never starts on its own, unlike Unity, whose
    /// AudioSource plays its clip on awake by default.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool loop;
        public float time;
        // Host side: the clips PlayOneShot sounded, in order
        public List<AudioClip> oneShots = new List<AudioClip>();
        [SerializeField]
        private AudioClip clipValue;
        private bool playing;

        public AudioClip clip
        {
            get { return clipValue; }
            set
            {
                clipValue = value;
                playing = false;
                time = 0f;
            }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clipValue != null;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            oneShots.Add(oneShot);
        }

        // A clip that does not loop stops at its end
        internal void Advance(float deltaTime)
        {
            if (!playing || !enabled)
            {
                return;
            }
            time += deltaTime;
            if (time >= clipValue.length)
            {
                if (loop && clipValue.length > 0)
                {
                    time -= clipValue.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
        public double frameRate = 30;
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool isLooping;
        private bool playing;
        private double playTime;

        public bool isPlaying
        {
            get { return playing; }
        }

        public long frame
        {
            get { return clip == null ? -1 : System.Math.Min((long)(playTime * clip.frameRate), (long)frameCount); }
        }

        public ulong frameCount
        {
            get { return clip == null ? 0 : (ulong)(clip.length * clip.frameRate); }
        }

        public void Play()
        {
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
            playTime = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (!playing || !enabled)
            {
                return;
            }
            playTime += deltaTime;
            if (playTime >= clip.length)
            {
                if (isLooping)
                {
                    playTime -= clip.length;
                }
                else
                {
                    playTime = clip.length;
                    playing = false;
                }
            }
        }
    }
}

namespace UnityEngine.Playables
{
    /// <summary>
    /// Empty here, without Play, Stop or time, all of which Unity's PlayableDirector has.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
    }
}
