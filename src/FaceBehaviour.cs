/*
 * Animator state behaviour that fires facial expressions during a state. On entry it resets its
 * cursor and finds the FaceCtrl under the animator. Each update fires the next addface entry once
 * normalizedTime reaches its normalTime, blending over 0.3 s. Entries are checked strictly in
 * array order.
 */
using UnityEngine;

public class faceBehaviour : StateMachineBehaviour
{
    private FaceCtrl faceSystem;
    public Facial[] addface;
    private int i;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.i = 0;
        if (this.faceSystem == null)
        {
            this.faceSystem = animator.GetComponentInChildren<FaceCtrl>();
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if ((this.faceSystem != null) && (this.addface.Length > this.i))
        {
            if (stateInfo.normalizedTime >= this.addface[this.i].normalTime)
            {
                this.faceSystem.makeFace(this.addface[this.i].faceType, 0.3f);
                this.i++;
            }
        }
    }
}
