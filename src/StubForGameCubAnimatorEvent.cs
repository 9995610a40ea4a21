/*
 * The same no-op animation event receivers, without OnAttack.
 */
using UnityEngine;

public class StubForGameCubAnimatorEvent : MonoBehaviour
{
    private void EndJump() { }
    private void CheetahRoar() { }
    private void OnStepDown() { }
}
