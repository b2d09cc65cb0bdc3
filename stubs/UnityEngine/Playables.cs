// Stand-in for the Unity engine (UnityEngine.Playables, UnityEngine.Timeline): timeline assets, tracks,
// clips and the director that plays them, calling the clips' playable behaviours.
using System.Collections.Generic;
using UnityEngine.Timeline;
namespace UnityEngine.Playables
{
    public enum DirectorWrapMode
    {
        Hold,
        Loop
    }

    public struct FrameData
    {
    }

    public struct PlayableGraph
    {
    }

    public struct Playable
    {
        internal PlayableBehaviour behaviour;
    }

    public struct PlayableBinding
    {
        public Object sourceObject { get; internal set; }
        public string streamName { get; internal set; }
    }

    public class PlayableBehaviour
    {
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }

        internal PlayableBehaviour Copy()
        {
            return (PlayableBehaviour)MemberwiseClone();
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        T behaviour;

        // The behaviour is a copy of the template.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            return new ScriptPlayable<T> { behaviour = template == null ? new T() : (T)template.Copy() };
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable { behaviour = playable.behaviour };
        }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

        public virtual IEnumerable<PlayableBinding> outputs { get { yield break; } }

        internal virtual double Duration { get { return 0.0; } }
    }

    // Plays a TimelineAsset from Play on: time runs with the game's deltaTime and wraps, holds or
    // stops at the end per extrapolationMode. Each clip's playable is made when the clip first
    // starts; its behaviour gets ProcessFrame, with the object bound to its track, every frame the
    // clip is under the play head.
    public class PlayableDirector : Behaviour
    {
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        readonly Dictionary<TimelineClip, Playable> playables = new Dictionary<TimelineClip, Playable>();
        bool playing;
        double time;

        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;

        public void Play()
        {
            playing = true;
            Evaluate();
        }

        public void SetGenericBinding(Object key, Object value)
        {
            bindings[key] = value;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!playing || playableAsset == null)
            {
                return;
            }
            time += deltaTime;
            double duration = playableAsset.Duration;
            if (time >= duration)
            {
                if (extrapolationMode == DirectorWrapMode.Loop && duration > 0.0)
                {
                    time %= duration;
                }
                else if (extrapolationMode == DirectorWrapMode.Hold)
                {
                    time = duration;
                }
                else
                {
                    playing = false;
                    time = 0.0;
                    playables.Clear();
                    return;
                }
            }
            Evaluate();
        }

        void Evaluate()
        {
            TimelineAsset timeline = playableAsset as TimelineAsset;
            if (timeline == null)
            {
                return;
            }
            foreach (TrackAsset track in timeline.tracks)
            {
                Object bound;
                bindings.TryGetValue(track, out bound);
                foreach (TimelineClip clip in track.GetClips())
                {
                    PlayableAsset asset = clip.asset as PlayableAsset;
                    if (asset == null || time < clip.start || time >= clip.start + clip.duration)
                    {
                        continue;
                    }
                    Playable playable;
                    if (!playables.TryGetValue(clip, out playable))
                    {
                        playable = asset.CreatePlayable(new PlayableGraph(), gameObject);
                        playables[clip] = playable;
                    }
                    if (playable.behaviour != null)
                    {
                        // Only ProcessFrame is called, and it gets an empty FrameData that carries
                        // no weight or delta time. Unity also calls methods such as OnGraphStart,
                        // OnBehaviourPlay, PrepareFrame and OnBehaviourPause around it.
                        playable.behaviour.ProcessFrame(playable, new FrameData(), bound);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public class TimelineClip
    {
        public string displayName { get; set; }
        public Object asset { get; set; }
        public double start { get; set; }
        public double duration { get; set; } = 1.0;
    }

    public abstract class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips()
        {
            return clips.ToArray();
        }

        // Stand-in for the editor's clip creation: a clip playing a new T, named after the type.
        public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
        {
            T asset = new T();
            asset.name = typeof(T).Name;
            TimelineClip clip = new TimelineClip { displayName = asset.name, asset = asset };
            clips.Add(clip);
            return clip;
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return new Playable();
        }

        internal override double Duration
        {
            get
            {
                double end = 0.0;
                foreach (TimelineClip clip in clips)
                {
                    end = System.Math.Max(end, clip.start + clip.duration);
                }
                return end;
            }
        }
    }

    // A track of clips that play PlayableAssets.
    public class PlayableTrack : TrackAsset
    {
    }

    public class TimelineAsset : PlayableAsset
    {
        internal readonly List<TrackAsset> tracks = new List<TrackAsset>();

        // Stand-in for the editor's track creation (tracks have no parent here).
        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new()
        {
            T track = new T();
            track.name = name;
            tracks.Add(track);
            return track;
        }

        // One output per track, named after it.
        public override IEnumerable<PlayableBinding> outputs
        {
            get
            {
                foreach (TrackAsset track in tracks.ToArray())
                {
                    yield return new PlayableBinding { sourceObject = track, streamName = track.name };
                }
            }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return new Playable();
        }

        internal override double Duration
        {
            get
            {
                double end = 0.0;
                foreach (TrackAsset track in tracks)
                {
                    end = System.Math.Max(end, track.Duration);
                }
                return end;
            }
        }
    }
}
