using System;
using UnityEngine;
using Velnotia.SimEngine;

/// <summary>
/// Animator-state driver of an animal body: locomotion states, attack, eat and death. An attack
/// plays for attackDuration; its hit event is sent to this object by name at attackHitTime, as the
/// attack clip's animation event would, and OnAttackEnded is raised when it ends.
/// </summary>
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AnimalMotor))]
public class AnimalBehaviorTest : MonoBehaviour
{
    public enum AnimalState
    {
        ANIMAL_IDLE,
        ANIMAL_WALKING,
        ANIMAL_WALKING_BACK,
        ANIMAL_RUNNING,
        ANIMAL_EATING,
        ANIMAL_DEAD
    }

    public const string ATTACK_EVENT = "OnAttack";

    private const string STATE_PARAM = "State";
    private const string ATTACK_TRIGGER = "Attack";
    private const string EAT_PARAM = "Eat";
    private const string DIE_TRIGGER = "Die";

    public float attackDuration = 1f;
    public float attackHitTime = 0.5f;

    public Action OnAttackEnded;

    private Animator _animator;

    private float _attackTime;
    private bool _hitSent;
    private string _hitEvent;

    public AnimalState State { get; private set; }

    public bool IsAlive { get; private set; }

    public bool IsAttacking { get; private set; }

    public bool IsEating
    {
        get { return State == AnimalState.ANIMAL_EATING; }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        IsAlive = true;
        State = AnimalState.ANIMAL_IDLE;
    }

    private void Update()
    {
        if (!IsAttacking)
        {
            return;
        }

        // The attack follows the animator's speed, so a paused animator holds it.
        _attackTime += Time.deltaTime * _animator.speed;

        if (!_hitSent && _attackTime >= attackHitTime)
        {
            _hitSent = true;
            SendMessage(_hitEvent, SendMessageOptions.DontRequireReceiver);
        }

        if (_attackTime >= attackDuration)
        {
            IsAttacking = false;
            if (OnAttackEnded != null)
            {
                OnAttackEnded();
            }
        }
    }

    /// <summary>
    /// Switches the locomotion state. With cancelAttack an attack in progress is cut short (no hit,
    /// no OnAttackEnded); without it the state waits until the attack has ended.
    /// </summary>
    public void EnableState(AnimalState state, bool cancelAttack = true)
    {
        if (!IsAlive)
        {
            return;
        }

        if (IsAttacking)
        {
            if (!cancelAttack)
            {
                return;
            }
            IsAttacking = false;
        }

        State = state;
        _animator.SetInteger(STATE_PARAM, (int) state);
        _animator.SetBool(EAT_PARAM, false);
    }

    public void ChangeAnimatorSpeed(float speed)
    {
        _animator.speed = speed;
    }

    public void Attack()
    {
        StartAttack(ATTACK_TRIGGER, ATTACK_EVENT);
    }

    /// <summary>
    /// Starts an attack animation unless one is already playing; hitEvent names the animation
    /// event the clip sends at its hit. Returns whether the attack started.
    /// </summary>
    public bool StartAttack(string trigger, string hitEvent)
    {
        if (!IsAlive || IsAttacking)
        {
            return false;
        }

        IsAttacking = true;
        _attackTime = 0f;
        _hitSent = false;
        _hitEvent = hitEvent;
        _animator.SetTrigger(trigger);
        return true;
    }

    public void Eat()
    {
        if (!IsAlive || State == AnimalState.ANIMAL_EATING)
        {
            return;
        }

        State = AnimalState.ANIMAL_EATING;
        _animator.SetInteger(STATE_PARAM, (int) State);
        _animator.SetBool(EAT_PARAM, true);
    }

    public void EndEat()
    {
        if (State != AnimalState.ANIMAL_EATING)
        {
            return;
        }

        State = AnimalState.ANIMAL_IDLE;
        _animator.SetInteger(STATE_PARAM, (int) State);
        _animator.SetBool(EAT_PARAM, false);
    }

    public void Die()
    {
        if (!IsAlive)
        {
            return;
        }

        IsAlive = false;
        IsAttacking = false;
        State = AnimalState.ANIMAL_DEAD;
        _animator.SetInteger(STATE_PARAM, (int) State);
        _animator.SetTrigger(DIE_TRIGGER);
    }

    public void Resurrect()
    {
        IsAlive = true;
        State = AnimalState.ANIMAL_IDLE;
        _animator.SetInteger(STATE_PARAM, (int) State);
    }
}
