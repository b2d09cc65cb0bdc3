/*
 * Runs delegates after a delay through one lazily created GameObject and component. Each SetDelay
 * overload starts its own coroutine and hands it the delegate, delay and argument, also recording
 * them in fields. StartDelayVoid keeps a single cancellable pending call: a new call stops the
 * previous one, and stopdelayVoid cancels it.
 */
using System.Collections;
using UnityEngine;

public class DelayVoid : MonoBehaviour
{
    private nDelegate agent;
    private IntDelegate agent2;
    private StrDelegate agent3;
    private float deltime1;
    private float deltime2;
    private float deltime3;
    private int id;
    private string State;
    private static GameObject InstObj;
    private static DelayVoid Instance;
    private IEnumerator beCoroutine;

    public static DelayVoid Get()
    {
        // The test is on InstObj, so if the holder object has been destroyed, the next Get builds
        // a new one.
        if (InstObj == null)
        {
            InstObj = new GameObject("DelayVoid");
            Instance = InstObj.AddComponent<DelayVoid>();
        }
        return Instance;
    }

    private IEnumerator delaytime()
    {
        yield return new WaitForSeconds(this.deltime1);
        base.StopCoroutine("delaytime");
        this.agent();
    }

    private IEnumerator delaytime2()
    {
        yield return new WaitForSeconds(this.deltime2);
        base.StopCoroutine("delaytime2");
        this.agent2(this.id);
    }

    private IEnumerator delaytime3()
    {
        yield return new WaitForSeconds(this.deltime3);
        base.StopCoroutine("delaytime3");
        this.agent3(this.State);
    }

    /// <summary>
    /// The delay is read from deltime1 when the coroutine starts, but agent is read after the wait.
    /// A SetDelay(nDelegate) call during the wait replaces the delegate invoked here.
    /// </summary>
    private IEnumerator delayCanCancel()
    {
        yield return new WaitForSeconds(this.deltime1);
        this.agent();
    }

    private IEnumerator delayOnce(nDelegate callback, float wait)
    {
        yield return new WaitForSeconds(wait);
        callback();
    }

    private IEnumerator delayOnce(IntDelegate callback, float wait, int state)
    {
        yield return new WaitForSeconds(wait);
        callback(state);
    }

    private IEnumerator delayOnce(StrDelegate callback, float wait, string state)
    {
        yield return new WaitForSeconds(wait);
        callback(state);
    }

    /// <summary>
    /// Each call keeps its own delegate and delay, so overlapping calls each invoke
    /// their own delegate after their own wait.
    /// </summary>
    public void SetDelay(nDelegate agentname, float delaytime)
    {
        this.agent = agentname;
        this.deltime1 = delaytime;
        base.StartCoroutine(this.delayOnce(agentname, delaytime));
    }

    public void SetDelay(IntDelegate agentname, float delaytime, int state)
    {
        this.agent2 = agentname;
        this.deltime2 = delaytime;
        this.id = state;
        base.StartCoroutine(this.delayOnce(agentname, delaytime, state));
    }

    public void SetDelay(StrDelegate agentname, float delaytime, string state)
    {
        this.agent3 = agentname;
        this.deltime3 = delaytime;
        this.State = state;
        base.StartCoroutine(this.delayOnce(agentname, delaytime, state));
    }

    public void StartDelayVoid(nDelegate agentname, float delaytime)
    {
        this.stopdelayVoid();
        this.agent = agentname;
        this.deltime1 = delaytime;
        // The enumerator is kept so that stopdelayVoid can stop exactly this coroutine.
        this.beCoroutine = this.delayCanCancel();
        base.StartCoroutine(this.beCoroutine);
    }

    public void stopdelayVoid()
    {
        // Cancels only the pending StartDelayVoid call; coroutines started by SetDelay keep
        // running.
        if (this.beCoroutine != null)
        {
            base.StopCoroutine(this.beCoroutine);
        }
    }

    public delegate void IntDelegate(int state);

    public delegate void nDelegate();

    public delegate void StrDelegate(string state);
}
