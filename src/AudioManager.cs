/*
 * Plays background music and registered sound effects, keeping itself in a static Instance and
 * effect entries in a static dictionary keyed by AudioIDType. Awake has to run first. It caches
 * the AudioSource, registers child AudioInfo components, restores both saved volumes and starts
 * the default track. Background tracks are chosen by index into bgMusic from the fight type and a
 * scene name. A track that is already playing is not restarted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioClip[] bgMusic;

	private AudioSource backaudioSource;

	[Range(0f, 1f)]
	public float effectVolume = 0.4f;

	[Range(0f, 1f)]
	public float backGroundVolume = 0.4f;

	private int lastSongID = -1;

	public static AudioManager Instance;

	public static Dictionary<AudioIDType, AudioInfo> audioDic = new Dictionary<AudioIDType, AudioInfo>();

	private void Awake()
	{
		Instance = this;
		backaudioSource = GetComponent<AudioSource>();
		RegistAllInfoToManager();
		// Saved volumes are integers scaled by 0.001, so the default 500 becomes 0.5 and a stored
		// 750 becomes 0.75. The AudioSource is cached above because SetBGMVolume writes to it.
		int num = PlayerSave.loadInt("bgmVolume", 500);
		int num2 = PlayerSave.loadInt("effVolume", 500);
		SetBGMVolume(0.001f * (float)num);
		// Effect volume is only stored here; unlike SetEFFVolume, it is not pushed to
		// AudioControl.
		effectVolume = 0.001f * (float)num2;
		PlayBackGroundAudio(string.Empty);
	}

	public void SetBGMVolume(float volum)
	{
		backGroundVolume = volum;
		backaudioSource.volume = volum;
	}

	public void SetEFFVolume(float volum)
	{
		effectVolume = volum;
		AudioControl.Instance.audioSoure.volume = volum;
	}

	private void RegistAllInfoToManager()
	{
		AudioInfo[] componentsInChildren = GetComponentsInChildren<AudioInfo>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Either check breaks out of the loop, so no child after the first bad entry is
			// initialised.
			if (componentsInChildren[i].audioID == AudioIDType.None)
			{
				Debug.LogError("Cant Add AudioIDType.None");
				break;
			}
			if (audioDic.ContainsKey(componentsInChildren[i].audioID))
			{
				Debug.LogError("Same AudioID, ID is : " + componentsInChildren[i].audioID);
				break;
			}
			componentsInChildren[i].InitAudioInfo();
		}
	}

	public void Play(AudioIDType audioID)
	{
		if (audioID == AudioIDType.None)
		{
			Debug.LogError("Cant Play AudioIDType.None");
		}
		else if (!audioDic.ContainsKey(audioID))
		{
			Debug.LogError("AudioType is Wrong");
		}
		else
		{
			audioDic[audioID].Play();
		}
	}

	public void PlayBackGroundAudio(string name)
	{
		int num = 0;
		// In DanceMachine mode every name selects index 0, except DanceStage, which stops the
		// music and resets lastSongID so the next call starts a track again.
		if (ScenesMansger.FightType == FightType.DanceMachine)
		{
			num = 0;
			if (name == "DanceStage")
			{
				backaudioSource.Stop();
				lastSongID = -1;
				return;
			}
		}
		else
		{
			num = 1;
			switch (name)
			{
			case "bridge":
				num = 7;
				break;
			case "china":
				num = 1;
				break;
			case "factory":
				num = 3;
				break;
			case "future":
				num = 5;
				break;
			case "gongdian":
				num = 1;
				break;
			case "Janpan":
				num = 8;
				break;
			case "bath":
				num = 8;
				break;
			case "street":
				num = 6;
				break;
			case "temple":
				num = 4;
				break;
			case "warehouse":
				num = 2;
				break;
			}
		}
		// lastSongID starts at -1, so the first call always plays. Names that map to the same
		// index, such as china and gongdian, leave the current track running. bgMusic needs at
		// least nine clips, since index 8 is used.
		if (num != lastSongID)
		{
			lastSongID = num;
			backaudioSource.clip = bgMusic[num];
			backaudioSource.volume = backGroundVolume;
			backaudioSource.Play();
		}
	}
}
