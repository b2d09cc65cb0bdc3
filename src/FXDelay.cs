/*
 * Delays a set of particle systems and an attached audio source each time the object is enabled.
 * Awake stops every assigned emitter. OnEnable starts a coroutine that plays them after delayTime
 * and schedules the audio with the same delay.
 */
using System.Collections;
using UnityEngine;

public class FXDelay : MonoBehaviour
{
    public ParticleSystem[] emits;
    public float delayTime;
    public float duration = 1f;
    private AudioSource audio;

    private void Awake()
    {
        this.Init();
        this.audio = base.GetComponent<AudioSource>();
    }

    private void Init()
    {
        for (int i = 0; i < this.emits.Length; i++)
        {
            // Empty array entries are skipped.
            if (this.emits[i])
            {
                this.emits[i].Stop();
            }
        }
    }

    private void OnEnable()
    {
        base.StartCoroutine("delaytime");
        if (this.audio)
        {
            // The sound uses the same delay, so it starts together with the particles.
            this.audio.PlayDelayed(this.delayTime);
        }
    }

    private IEnumerator delaytime()
    {
        yield return new WaitForSeconds(this.delayTime);
        this.StartEnit();
    }

    private IEnumerator delaytime2()
    {
        yield return new WaitForSeconds(this.duration);
        this.Init();
    }

    private void StartEnit()
    {
        for (int i = 0; i < this.emits.Length; i++)
        {
            if (this.emits[i])
            {
                this.emits[i].Play();
            }
        }
    }
}
