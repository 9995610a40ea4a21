using UnityEngine;
using Velnotia.SimEngine;

namespace Velnotia
{
    /// <summary>
    /// AI of a wild animal. It wanders (idle and walking in turns); once the player comes within
    /// Stats.senseDistance it notices them and, by its Stats, flees (no attack) or chases and fights
    /// (an attack). Being hurt makes it react the same way; a pounce stuns it for a moment. It turns
    /// back at water through its water system, can be made peaceful, and when dead it rewards the
    /// player, counts the kill, lies as prey to be eaten or carried, bleeds and is hidden later.
    /// </summary>
    [RequireComponent(typeof(Stats))]
    [RequireComponent(typeof(LiveSystem))]
    [RequireComponent(typeof(AnimalBehaviorTest))]
    public class MobAi : IGrabbable
    {
        public enum AiState
        {
            STATE_WANDERING,
            STATE_FLEEING,
            STATE_CHASING,
            STATE_ATTACKING,
            STATE_STUNNED,
            STATE_DEAD
        }

        /// <summary>
        /// Whether the player's enemy bar shows this animal's health and icon.
        /// </summary>
        public bool IsShowHealth = true;

        /// <summary>
        /// All three are in seconds and are counted down through _timeLeft in Update.
        /// </summary>
        public float runAwayTime = 5f;
        public float stunTime = 2f;
        public float turnBackTime = 3f;

        public LiveSystem LS { get; private set; }

        public MapMarker MapMarker { get; private set; }

        public AiState State
        {
            get { return _aiState; }
        }

        private Stats _stats;
        private AnimalBehaviorTest _body;
        private AbstractMotor _motor;

        private AiState _aiState;
        private bool _isWalking;
        private bool _isReturning;
        private bool _isPeaceful;
        private bool _paused;
        private float _timeLeft;
        /// <summary>
        /// This is the health at the last change; a drop below it counts as hurt. It is set in
        /// Start, so it is 0 before then.
        /// </summary>
        private int _lastHealth;

        private GameObject _eatTrigger;
        private EatButtonController _eatButtonController;

        private void Awake()
        {
            _stats = GetComponent<Stats>();
            LS = GetComponent<LiveSystem>();
            _body = GetComponent<AnimalBehaviorTest>();
            _motor = GetComponent<AbstractMotor>();
            MapMarker = GetComponent<MapMarker>();

            LS.onHealthChanged += OnHealthChanged;
            LS.onDied += OnDied;
        }

        private void OnDestroy()
        {
            UnhookEatButton();
        }

        /// <summary>
        /// An animal enabled while GameController.Instance is null is never paused or resumed until
        /// it is enabled again.
        /// </summary>
        private void OnEnable()
        {
            if (GameController.Instance == null) return;

            GameController.Instance.OnResumed += OnResumed;
            GameController.Instance.OnPaused += OnPaused;
        }

        private void OnDisable()
        {
            if (GameController.Instance == null) return;

            GameController.Instance.OnResumed -= OnResumed;
            GameController.Instance.OnPaused -= OnPaused;
        }

        private void Start()
        {
            _lastHealth = LS.CurrentHealth;
        }

        private void Update()
        {
            // While paused or dead, nothing runs, and the timer stops as well.
            if (_paused || _aiState == AiState.STATE_DEAD)
            {
                return;
            }

            // The timer may end slightly below 0 and stays there until a state sets it again.
            if (_timeLeft > 0f)
            {
                _timeLeft -= Time.deltaTime;
            }

            switch (_aiState)
            {
                case AiState.STATE_WANDERING:
                    Wander();
                    break;
                case AiState.STATE_FLEEING:
                    Flee();
                    break;
                case AiState.STATE_CHASING:
                    Chase();
                    break;
                case AiState.STATE_ATTACKING:
                    AttackPlayer();
                    break;
                case AiState.STATE_STUNNED:
                    // After the stun the animal always reacts, even when it was made peaceful
                    // before.
                    if (_timeLeft <= 0f)
                    {
                        React();
                    }
                    break;
            }
        }

        #region public interface

        public bool IsWandering()
        {
            return _aiState == AiState.STATE_WANDERING;
        }

        /// <summary>
        /// Stops hostilities: the animal goes back to wandering and ignores the player until it is
        /// hurt again.
        /// </summary>
        public void MakePeaceful()
        {
            // The flag is set even on a dead animal; only a later hurt clears it.
            _isPeaceful = true;

            if (_aiState != AiState.STATE_DEAD)
            {
                StartWandering();
            }
        }

        /// <summary>
        /// A pounce stuns the animal for stunTime under the pounce sign; then it reacts.
        /// </summary>
        public void OnBeenPounced()
        {
            if (_aiState == AiState.STATE_DEAD)
            {
                return;
            }

            // A stun overrides any living state, including a flight or a turn-back.
            _aiState = AiState.STATE_STUNNED;
            _timeLeft = stunTime;
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE);
            PouncedEnemySystem.SpawnSignAndDestroy(gameObject, stunTime);
        }

        /// <summary>
        /// Turns around (at a water border) and walks back for turnBackTime, giving up a chase or
        /// flight.
        /// </summary>
        public void TurnBack()
        {
            if (_aiState == AiState.STATE_DEAD)
            {
                return;
            }

            // _isReturning keeps Wander from noticing the player until turnBackTime runs out. With
            // _isWalking true, the animal then idles for 3 to 5 s.
            transform.Rotate(0f, 180f, 0f);
            _aiState = AiState.STATE_WANDERING;
            _isWalking = true;
            _isReturning = true;
            _timeLeft = turnBackTime;
        }

        public override void BeenGrabbed()
        {
            IsGrabInMouse = true;
            // With identity rotation, this puts a GrabPossition that is a direct child at the
            // parent's origin.
            transform.localPosition = GrabPossition != null ? -GrabPossition.localPosition : Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        public override void BeenDropped()
        {
            IsGrabInMouse = false;
            // _parent is recorded in OnDied, so the body goes back under the parent it had when it
            // died.
            transform.SetParent(_parent);

            // The ground is the nearest solid collider below that is not part of this body (its
            // own collider and its eat trigger are met first).
            float nearest = Mathf.Infinity;
            // When nothing is hit, the body stays where it was dropped.
            foreach (RaycastHit hit in Physics.RaycastAll(new Ray(transform.position + Vector3.up, Vector3.down)))
            {
                if (hit.distance < nearest && !hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
                {
                    nearest = hit.distance;
                    transform.position = hit.point;
                }
            }
            // Only the yaw is kept, so the body lies upright whatever its tilt in the mouth.
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
        }

        #endregion

        #region behaviour

        private void StartWandering()
        {
            _aiState = AiState.STATE_WANDERING;
            _isWalking = false;
            _isReturning = false;
            _timeLeft = 0f;
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE);
        }

        /// <summary>
        /// Idle for 3 to 5 s, then a random turn and a walk of 2 to 3 s, and so on.
        /// </summary>
        private void Wander()
        {
            // A returning or peaceful animal ignores the player.
            if (!_isReturning && !_isPeaceful && PlayerNoticed())
            {
                React();
                return;
            }

            if (_timeLeft <= 0f)
            {
                _isReturning = false;
                if (_isWalking)
                {
                    _isWalking = false;
                    // Random.Range with ints excludes the upper bound: 3, 4 or 5 whole seconds
                    // idle, then 2 or 3 seconds walking.
                    _timeLeft = Random.Range(3, 6);
                }
                else
                {
                    transform.Rotate(0f, Random.Range(0, 360), 0f);
                    _isWalking = true;
                    _timeLeft = Random.Range(2, 4);
                }
            }

            if (_isWalking)
            {
                _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING);
                _motor.Walk();
            }
            else
            {
                _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE);
            }
        }

        private bool PlayerNoticed()
        {
            // A dead player is never noticed. The distance is measured in 3D, so height counts
            // too.
            var player = RpgPlayerController.Instance;
            return !player.LS.isDead() &&
                   Vector3.Distance(transform.position, player.transform.position) <= _stats.senseDistance;
        }

        /// <summary>
        /// An animal with an attack fights; one without flees for runAwayTime.
        /// </summary>
        private void React()
        {
            // Chasing leaves the timer as it is; only fleeing restarts it. _isPeaceful is not
            // checked here.
            if (_stats.attack > 0)
            {
                _aiState = AiState.STATE_CHASING;
            }
            else
            {
                _aiState = AiState.STATE_FLEEING;
                _timeLeft = runAwayTime;
            }
        }

        private void Flee()
        {
            // A flight outlasts runAwayTime as long as the player stays within senseDistance.
            if (_timeLeft <= 0f && !PlayerNoticed())
            {
                StartWandering();
                return;
            }

            var away = transform.position - RpgPlayerController.Instance.transform.position;
            away.y = 0f;
            // A zero vector would give no facing, so the animal keeps its old one when standing on
            // the player's spot.
            if (away != Vector3.zero)
            {
                transform.forward = away;
            }
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
            _motor.Run();
        }

        private void Chase()
        {
            var player = RpgPlayerController.Instance;
            if (player.LS.isDead())
            {
                StartWandering();
                return;
            }

            LookAtPlayer();

            if (Vector3.Distance(transform.position, player.transform.position) <= _stats.hitDistance)
            {
                _aiState = AiState.STATE_ATTACKING;
                return;
            }

            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
            _motor.Run();
        }

        private void AttackPlayer()
        {
            var player = RpgPlayerController.Instance;
            if (player.LS.isDead())
            {
                // A swing in progress is finished before the animal goes back to wandering.
                if (!_body.IsAttacking)
                {
                    StartWandering();
                }
                return;
            }

            // There is only one attack at a time; reach is checked again only between swings.
            if (_body.IsAttacking)
            {
                return;
            }

            if (Vector3.Distance(transform.position, player.transform.position) > _stats.hitDistance)
            {
                _aiState = AiState.STATE_CHASING;
                return;
            }

            LookAtPlayer();
            _body.Attack();
        }

        private void LookAtPlayer()
        {
            var toPlayer = RpgPlayerController.Instance.transform.position - transform.position;
            toPlayer.y = 0f;
            if (toPlayer != Vector3.zero)
            {
                transform.forward = toPlayer;
            }
        }

        #endregion

        #region events handlers

        /// <summary>
        /// The attack clip's hit event: the player takes this animal's attack when still in reach.
        /// </summary>
        private void OnAttack()
        {
            var player = RpgPlayerController.Instance;
            if (_aiState == AiState.STATE_DEAD || player.LS.isDead())
            {
                return;
            }

            // Reach and angle are checked again at the hit, so a player who moved away during the
            // swing takes no damage.
            var combatData = RpgUtils.GetCombatData(gameObject, player.gameObject, _stats.hitDistance, _stats.hitAngle);
            if (combatData.CanAttack)
            {
                player.TakeDamage(_stats.attack);
                GlobalAudioManager.PlaySound(AudioClipsKeys.EnemyAttack);
            }
        }

        private void OnHealthChanged()
        {
            // _lastHealth follows every change, heals included, so the next drop is measured from
            // the healed value.
            bool hurt = LS.CurrentHealth < _lastHealth;
            _lastHealth = LS.CurrentHealth;

            if (!hurt || LS.isDead())
            {
                return;
            }

            _isPeaceful = false;
            // A hurt animal that is chasing, attacking or stunned keeps its state; a fleeing one
            // starts its flight time again.
            if (_aiState == AiState.STATE_WANDERING)
            {
                _isReturning = false;
                React();
            }
            else if (_aiState == AiState.STATE_FLEEING)
            {
                _timeLeft = runAwayTime;
            }
        }

        private void OnDied()
        {
            // Dead comes first, so Update, OnAttack and the pounce and turn-back calls stop at
            // once.
            _aiState = AiState.STATE_DEAD;
            _body.Die();
            IsCanGrabInMouth = true;
            _parent = transform.parent;

            RpgPlayerController.Instance.RPGSYS.IncXp(_stats.rewardXp);

            var questItem = GetComponent<QuestItem>();
            if (questItem != null)
            {
                questItem.RewardItem();
            }

            _eatTrigger = EatPreySystem.SpawnTrigger(gameObject);

            var hider = gameObject.AddComponent<BodyHider>();
            hider.Activate();

            // BloodSpawner must be on the animal. QuestItem and MapMarker may be missing.
            GetComponent<BloodSpawner>().SpawnBlood();

            if (MapMarker != null)
            {
                // Only the marker's image object is destroyed; the MapMarker component stays.
                Destroy(MapMarker.MarkerImage.gameObject);
            }

            GlobalAudioManager.PlaySound(AudioClipsKeys.AnimalDie);
        }

        private void OnResumed()
        {
            _paused = false;
            _body.ChangeAnimatorSpeed(1f);
        }

        private void OnPaused()
        {
            _paused = true;
            _body.ChangeAnimatorSpeed(0f);
        }

        #endregion

        #region triggers

        /// <summary>
        /// Water zones reach the animal's water system; the player entering the eat-prey trigger of
        /// the dead animal is offered to eat or carry it.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            AbstractWaterSystem waterSystem;
            // A water trigger is handled here and never counts as the player.
            if (other.GetComponent<WatterTrigger>() != null)
            {
                if (RpgUtils.IsWaterSystem(gameObject, out waterSystem))
                {
                    waterSystem.OnEnterAction();
                }
                return;
            }

            // The offer comes only after death, when _eatTrigger is set, and only to a player who
            // is not carrying anything.
            if (_eatTrigger != null && RpgUtils.IsPlayer(other.gameObject) && !RpgPlayerController.Instance.IsGrabbing)
            {
                OfferPrey();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            AbstractWaterSystem waterSystem;
            if (other.GetComponent<WatterTrigger>() != null)
            {
                if (RpgUtils.IsWaterSystem(gameObject, out waterSystem))
                {
                    waterSystem.OnExitAction();
                }
                return;
            }

            // Leaving the body unhooks the button and closes the window, unless the player is
            // carrying something.
            if (_eatTrigger != null && RpgUtils.IsPlayer(other.gameObject) && !RpgPlayerController.Instance.IsGrabbing)
            {
                UnhookEatButton();
                if (EatUIController.Instance != null)
                {
                    EatUIController.Instance.Close();
                }
            }
        }

        private void OfferPrey()
        {
            RpgPlayerController.Instance.GrabTheVictimGO = this;

            if (EatUIController.Instance != null)
            {
                EatUIController.Instance.Open();
            }

            // Unhooking first keeps repeated entries from adding OnEaten twice.
            UnhookEatButton();
            // FindObjectOfType finds only active objects, so the window is opened before the
            // button is looked up.
            _eatButtonController = FindObjectOfType<EatButtonController>();
            if (_eatButtonController != null)
            {
                _eatButtonController.OnEatCompleted += OnEaten;
            }
        }

        /// <summary>
        /// Eating completes once: the player takes the rewards and the prey can't be eaten again.
        /// </summary>
        private void OnEaten()
        {
            // Unity's Destroy takes effect at the end of the frame; _eatTrigger is nulled so the
            // trigger checks stop offering the prey right away.
            UnhookEatButton();
            GeneralActions.Instance.CompleteEatEnemy();
            Destroy(_eatTrigger);
            _eatTrigger = null;
        }

        private void UnhookEatButton()
        {
            // Does nothing when not hooked, so it may be called any number of times.
            if (_eatButtonController != null)
            {
                _eatButtonController.OnEatCompleted -= OnEaten;
                _eatButtonController = null;
            }
        }

        #endregion
    }
}
