/*
 * Keeps every registered EffectManager and forwards pause and resume calls to each of them.
 * Managers are only ever added.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectCenter : MonoBehaviour
{
    /// <summary>
    /// Filled by RegistEffectManager; a manager is added once per call, so duplicates are possible.
    /// </summary>
    List<EffectManager> effectManagerList = new List<EffectManager>();

    public void RegistEffectManager(EffectManager manager)
    {
        effectManagerList.Add(manager);        
    }

    public void PauseAllEffect()
    {
        foreach (EffectManager manager in effectManagerList)
        {
            manager.PauseAllEffect();
        }        
    }

    public void BeginAllEffect()
    {
        foreach (EffectManager manager in effectManagerList)
        {
            manager.BeginAllEffect();
        }
    }

}
