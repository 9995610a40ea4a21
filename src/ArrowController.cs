/*
 * Drives the arrow's Animator through its integer "arrowState" parameter: 1 when spinning starts,
 * 2 when spinning finishes.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

    private Animator animator;
    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
    }

    public void StartSpinning()
    {
        animator.SetInteger("arrowState", 1);
    }

    public void FinishSpinning()
    {
        animator.SetInteger("arrowState", 2);
    }
}
