/*
 * Plays sound effects tied to moments in an action. Each public On...Message method names a timing
 * and forwards it to CreateAudioByTiming. That method looks through the inspector-assigned list
 * and asks AudioManager to play the audio id of every matching entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 音效播放计时
/// </summary>
public enum AudioCreateTiming
{
    /// <summary>
    /// 开始播放动作时
    /// </summary>
    StartAction,
    /// <summary>
    /// 动作特效开始时
    /// </summary>
    CreateEffect,
    /// <summary>
    /// 技能特效开始时
    /// </summary>
    CreateSkillEffect,
    /// <summary>
    /// 蓄气满时
    /// </summary>
    ChargeLevelUp,
    /// <summary>
    /// 被捕获时
    /// </summary>
    OnCatched,
    /// <summary>
    /// 播放音效时
    /// </summary>
    PlayAudio,
}

/// <summary>
/// 音效播放信息
/// </summary>
[System.Serializable]
public class AudioCreateInfo
{
    /// <summary>
    /// 音效ID
    /// </summary>
    public AudioIDType audioID;
    /// <summary>
    /// 播放计时
    /// </summary>
    public AudioCreateTiming audioCreateTiming;
}

/// <summary>
/// 音效播放器
/// </summary>
public class AudioCreater : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector; it may list several entries per timing.
    /// </summary>
    public List<AudioCreateInfo> audioCreateInfoList;

    public void OnStartActionMessage()
    {
        CreateAudioByTiming(AudioCreateTiming.StartAction, 0);
    }

    public void OnCreateEffectMessage(int value)
    {
        CreateAudioByTiming(AudioCreateTiming.CreateEffect, value);
    }
       
    public void OnCreateSkillEffectMessage(int value)
    {
        CreateAudioByTiming(AudioCreateTiming.CreateSkillEffect, value);
    }

    public void OnChargeLevelUpMessage()
    {
        CreateAudioByTiming(AudioCreateTiming.ChargeLevelUp, 0);
    }

    public void OnCatchedMessage()
    {
        CreateAudioByTiming(AudioCreateTiming.OnCatched, 0);
    }
    public void OnPlayAudioMessage(int value)
    {
        CreateAudioByTiming(AudioCreateTiming.PlayAudio, value);
    }


    /// <summary>
    /// Every entry with the given timing plays. A value of 0 means no id filter; any other value
    /// plays only entries whose audioID as an int equals it. Example: OnCreateEffectMessage(0)
    /// plays all CreateEffect entries at once.
    /// </summary>
    private void CreateAudioByTiming(AudioCreateTiming timing, int value)
    {
        for (int i = 0; i < audioCreateInfoList.Count; i++)
        {
            if(timing != audioCreateInfoList[i].audioCreateTiming)
                continue;

            if (value != 0 && value != (int)audioCreateInfoList[i].audioID)
                continue;

            AudioManager.Instance.Play(audioCreateInfoList[i].audioID);
        }
    }
}
