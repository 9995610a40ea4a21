using UnityEngine;
using Velnotia;
using Velnotia.SimEngine;

namespace MalbersAnimations
{
    /// <summary>
    /// The player animal's input and action adapter, on a child of the animal. It moves the animal
    /// from the joystick or keys through its motor, keeps the run toggle, and drives the actions
    /// (attacks, pounce, jump, eat, grab, roar, sleep, death) over the animal's AnimalBehaviorTest.
    /// The animation events the clips would send (OnAttack, OnAttack2, OnPounce, OnStepDown,
    /// OnSwim) are sent to the animal's object, once per action.
    /// </summary>
    public class MalbersInput : MonoBehaviour
    {
        private const string ATTACK2_TRIGGER = "Attack2";
        private const string ATTACK2_EVENT = "OnAttack2";
        private const string POUNCE_TRIGGER = "Pounce";
        private const string POUNCE_EVENT = "OnPounce";
        private const string STEP_EVENT = "OnStepDown";
        private const string SWIM_EVENT = "OnSwim";

        /// <summary>
        /// Layers whose colliders below the animal count as water it swims in.
        /// </summary>
        public LayerMask WaterLayer;
        public float WaterCheckHeight = 1f;

        public float WalkStepInterval = 0.5f;
        public float RunStepInterval = 0.3f;
        public float SwimStrokeInterval = 1f;
        public float RoarDuration = 2f;

        private AnimalBehaviorTest _animal;
        private AbstractMotor _motor;
        private Animator _animator;

        private bool _runMode;
        private float _stepTime;
        private float _roarTimeLeft;

        public AnimalBehaviorTest.AnimalState State
        {
            get { return _animal.State; }
        }

        public bool IsAttacking
        {
            get { return _animal.IsAttacking; }
        }

        public bool IsRunning
        {
            get { return _animal.State == AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING; }
        }

        public bool IsSwimming { get; private set; }

        public bool IsSleeping { get; private set; }

        public bool IsRoaring { get; private set; }

        public bool IsLaying { get; private set; }

        private void Awake()
        {
            _animal = GetComponentInParent<AnimalBehaviorTest>();
            _motor = _animal.GetComponent<AbstractMotor>();
            _animator = _animal.GetComponent<Animator>();
        }

        private void Update()
        {
            if (_roarTimeLeft > 0f)
            {
                _roarTimeLeft -= Time.deltaTime;
                if (_roarTimeLeft <= 0f)
                {
                    IsRoaring = false;
                }
            }

            // A frozen animator (pause) or a dead animal takes no input.
            if (!_animal.IsAlive || _animator.speed == 0f)
            {
                return;
            }

            CheckWater();
            Move(PlayerInputController.ReadAxis("Horizontal"), PlayerInputController.ReadAxis("Vertical"));
        }

        private void CheckWater()
        {
            Vector3 from = _animal.transform.position + Vector3.up * WaterCheckHeight;
            IsSwimming = Physics.Raycast(from, Vector3.down, WaterCheckHeight * 2f, WaterLayer);
            _animator.SetBool("Swim", IsSwimming);
        }

        private void Move(float horizontal, float vertical)
        {
            bool turning = Mathf.Abs(horizontal) > 0.1f;
            bool moving = turning || Mathf.Abs(vertical) > 0.1f;

            if (moving)
            {
                // Any movement wakes the animal up and gets it back on its feet.
                SetSleeping(false);
                SetLaying(false);
            }

            if (_animal.IsAttacking || _animal.IsEating || IsSleeping || IsLaying)
            {
                return;
            }

            if (turning)
            {
                _motor.Turn(horizontal * RpgData.TurnSensitivity);
            }

            if (vertical > 0.1f)
            {
                if (_runMode && !IsSwimming)
                {
                    _animal.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING, false);
                    _motor.Run();
                }
                else
                {
                    _animal.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING, false);
                    _motor.Walk();
                }
            }
            else if (vertical < -0.1f)
            {
                _animal.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING_BACK, false);
                _motor.WalkBack();
            }
            else if (turning)
            {
                // Turning in place plays the walking animation.
                _animal.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING, false);
            }
            else
            {
                _animal.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE, false);
            }

            SendStepEvents(moving);
        }

        /// <summary>
        /// One footstep (or swim stroke) event per step of the walk, run or swim cycle.
        /// </summary>
        private void SendStepEvents(bool moving)
        {
            if (!moving)
            {
                _stepTime = 0f;
                return;
            }

            float interval = IsSwimming ? SwimStrokeInterval : (IsRunning ? RunStepInterval : WalkStepInterval);
            _stepTime += Time.deltaTime;
            if (_stepTime >= interval)
            {
                _stepTime -= interval;
                SendAnimationEvent(IsSwimming ? SWIM_EVENT : STEP_EVENT);
            }
        }

        private void SendAnimationEvent(string eventName)
        {
            _animal.SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Attacking while running is a pounce: a leap at the prey (OnPounce); otherwise the bite
        /// (OnAttack).
        /// </summary>
        public void Attack()
        {
            if (IsRunning)
            {
                _animal.StartAttack(POUNCE_TRIGGER, POUNCE_EVENT);
            }
            else
            {
                _animal.Attack();
            }
        }

        public void Attack2()
        {
            _animal.StartAttack(ATTACK2_TRIGGER, ATTACK2_EVENT);
        }

        public void Jump()
        {
            _animator.SetTrigger("Jump");
            GlobalAudioManager.PlaySound(AudioClipsKeys.Jump);
        }

        public void LayDown()
        {
            SetLaying(!IsLaying);
        }

        public void Eat()
        {
            _animator.SetTrigger("Eat");
        }

        public void Grab()
        {
            _animator.SetTrigger("Grab");
        }

        public void Roar()
        {
            IsRoaring = true;
            _roarTimeLeft = RoarDuration;
            _animator.SetTrigger("Roar");
            GlobalAudioManager.PlaySound(AudioClipsKeys.Roar);
        }

        public void Sleep()
        {
            SetSleeping(true);
        }

        public void Die()
        {
            SetSleeping(false);
            SetLaying(false);
            _animal.Die();
        }

        public void Ressurect()
        {
            _animal.Resurrect();
        }

        public void ToggleRun()
        {
            _runMode = !_runMode;
        }

        private void SetSleeping(bool state)
        {
            IsSleeping = state;
            _animator.SetBool("Sleep", state);
        }

        private void SetLaying(bool state)
        {
            IsLaying = state;
            _animator.SetBool("LayDown", state);
        }
    }
}
