/*
 * Empty methods so that animation events with these names find a matching receiver on the object.
 */
using UnityEngine;

public class StubForCubAnimatorEvents : MonoBehaviour
{
    private void OnAttack(float mult) {}
    private void EndJump() { }
    private void CheetahRoar() { }
    private void OnStepDown() { }
}
