/*
 * Runs one timed wheel cycle by setting integer parameters on the wheel's own Animator, two lamp
 * Animators and an arrow Animator: state 2 on spin, 3 on win, 1 on idle. StartSpinning starts a
 * coroutine that calls StartWinAnim 4 seconds later. StartWinAnim in turn schedules BackToIdle 4
 * more seconds after that. Start must run first, because it fetches the wheel Animator these
 * methods use.
 */
using UnityEngine;

using System.Collections;

public class SpinningWheelController : MonoBehaviour {

    public Animator topLamps;
    public Animator botLamps;
    public Animator greenArrow;
    private Animator animator;

    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();
    }


    public void BackToIdle()
    {
        animator.SetInteger("WheelStateValue", 1);
        topLamps.SetInteger("LampsStateValue", 1);
        botLamps.SetInteger("LampsStateValue", 1);
    }
	

    public void StartSpinning()
    {
        animator.SetInteger("WheelStateValue", 2);
        topLamps.SetInteger("LampsStateValue", 2);
        botLamps.SetInteger("LampsStateValue", 2);
        greenArrow.SetInteger("arrowState", 1);

        StartCoroutine(WaitToWinAnim());
    }

    IEnumerator WaitToWinAnim()
    {
        // The first pass only waits 4 seconds. The second pass fires StartWinAnim and then waits 4
        // more seconds before the coroutine ends.
        for (int i = 0; i < 2; i++)
        {
            if (i == 1)
                StartWinAnim();
            yield return new WaitForSeconds(4);
        }
    }

    public void StartWinAnim()
    {
        animator.SetInteger("WheelStateValue", 3);
        topLamps.SetInteger("LampsStateValue", 3);
        botLamps.SetInteger("LampsStateValue", 3);
        greenArrow.SetInteger("arrowState", 2);

        StartCoroutine(WaitToIdle());
    }

    IEnumerator WaitToIdle()
    {
        // Same timing pattern: BackToIdle fires after 4 seconds, and a trailing 4-second wait ends
        // the coroutine.
        for (int i = 0; i < 2; i++)
        {
            if (i == 1)
                BackToIdle();
            yield return new WaitForSeconds(4);
        }
    }
}
