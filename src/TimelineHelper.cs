/*
 * Loads a Timeline asset from Resources/TimelineRes onto a GameObject's PlayableDirector and wraps
 * it in a TimelineUnit, which indexes the asset's tracks by stream name and their clips by display
 * name. Callers then bind scene objects to tracks by name and play. Init must run first, since
 * SetBinding, GetTrack and GetClip read the dictionaries and director that it fills.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using System.Collections.Generic;
using System;

//替换timeline中的绑定内容
public class TimelineHelper
{
    public static TimelineUnit AddTimeline(GameObject go, string timelineName)
    {
        TimelineUnit timelineUnit = new TimelineUnit();
        PlayableDirector play_direct = go.GetComponent<PlayableDirector>();
        // An existing director is reused, so calling this twice on one object points the same
        // component at the new asset.
        if (null == play_direct)
        {
            play_direct = go.AddComponent<PlayableDirector>();
        }
        // A missing asset loads as null, and Init then fails on asset.outputs.
        PlayableAsset m_playableAsset = Resources.Load<PlayableAsset>("TimelineRes/" + timelineName);
        timelineUnit.Init(timelineName, play_direct, m_playableAsset);

        return timelineUnit;
    }
}

public class TimelineUnit
{
    public string name;
    public PlayableDirector director;
    public PlayableAsset asset;
    //overrides there
    public Dictionary<string, PlayableBinding> bindings;

    /// <summary>
    /// Maps track name to clip display name to the clip's asset; only tracks with at least one clip
    /// get an entry.
    /// </summary>
    public Dictionary<string, Dictionary<string, PlayableAsset>> clips;

    public void Init(string name, PlayableDirector director, PlayableAsset asset)
    {
        ///Idk but need this line to make binding work.
        ///So don't delete it at somewhere else.
        director.playableAsset = asset;

        this.name = name;
        this.director = director;
        this.asset = asset;
        bindings = new Dictionary<string, PlayableBinding>();
        clips = new Dictionary<string, Dictionary<string, PlayableAsset>>();

        foreach (PlayableBinding binding in asset.outputs)
        {
            string trackName = binding.streamName;
            // Add throws ArgumentException if two tracks share a stream name.
            bindings.Add(trackName, binding);

            TrackAsset ta = binding.sourceObject as TrackAsset;

            var clipList = ta.GetClips();
            foreach (var clip in clipList)
            {
                if (!clips.ContainsKey(trackName))
                {
                    clips[trackName] = new Dictionary<string, PlayableAsset>();
                }
                var cli = clips[trackName];

                // When one track holds several clips with the same display name, only the first is
                // kept.
                if (!cli.ContainsKey(clip.displayName))
                {
                    cli.Add(clip.displayName, clip.asset as PlayableAsset);
                }

            }

        }
    }
    public void SetBinding(string trackName, UnityEngine.Object o)
    {
        // An unknown track name throws KeyNotFoundException here and in GetTrack, whereas GetClip
        // logs and returns null.
        director.SetGenericBinding(bindings[trackName].sourceObject, o);
    }

    public T GetTrack<T>(string trackName) where T : TrackAsset
    {
        return bindings[trackName].sourceObject as T;
    }

    public T GetClip<T>(string trackName, string clipName) where T : PlayableAsset
    {
        if (clips.ContainsKey(trackName))
        {
            var clipDic = clips[trackName];
            if (clipDic.ContainsKey(clipName))
            {
                return clipDic[clipName] as T;
            }
            else
            {
                Debug.LogError("GetClip Error, Track does not contain clip, trackName: " + trackName + ", clipName: " + clipName);
                return null;
            }
        }
        Debug.LogError("GetClip Error, Track does not contain clip, trackName: " + trackName + ", clipName: " + clipName);
        return null;
    }

    public void Play()
    {
        director.Play();
    }
}
