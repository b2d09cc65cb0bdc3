// Stand-in for the Unity engine (UnityEngine): audio clips and sources. Nothing is heard; play
// state and time run as they would.
using System.Collections.Generic;
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a placeholder clip lasts 1 s.
        public float length { get; } = 1f;
    }

    // Plays one clip at a time (again from its start if loop is set, plus one-shots), in real
    // time: timeScale does not slow it.
    public class AudioSource : Behaviour
    {
        bool playing;
        float delay;
        float position;
        List<float> oneShotsLeft = new List<float>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        // The stand-in's side (what a listener hears): the volume scale of the last one-shot.
        public float oneShotVolumeScale { get; private set; }

        public bool isPlaying
        {
            get { return enabled && gameObject.activeInHierarchy && (playing || oneShotsLeft.Count > 0); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (!CanPlay() || clip == null)
            {
                return;
            }
            playing = true;
            this.delay = delay;
            position = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (CanPlay() && clip != null)
            {
                oneShotsLeft.Add(clip.length);
                oneShotVolumeScale = volumeScale;
            }
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
            oneShotsLeft.Clear();
        }

        bool CanPlay()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }

        internal override Object Clone()
        {
            AudioSource copy = (AudioSource)base.Clone();
            copy.oneShotsLeft = new List<float>(oneShotsLeft);
            return copy;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            float step = Time.unscaledDeltaTime;
            if (playing)
            {
                if (delay > 0f)
                {
                    delay -= step;
                }
                else
                {
                    position += step;
                    if (clip != null && loop && position >= clip.length)
                    {
                        position -= clip.length;
                    }
                    else if (clip == null || position >= clip.length)
                    {
                        playing = false;
                        position = 0f;
                    }
                }
            }
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
            {
                oneShotsLeft[i] -= step;
                if (oneShotsLeft[i] <= 0f)
                {
                    oneShotsLeft.RemoveAt(i);
                }
            }
        }

        internal override void Disabling()
        {
            base.Disabling();
            Stop();
        }

        internal override void OnStoppedLive()
        {
            base.OnStoppedLive();
            Stop();
        }
    }
}
