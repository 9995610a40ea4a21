/*
 * Drives a pet that follows the player, wanders, fights a MobAi target and eats, as a state
 * machine stepped in FixedUpdate while two timers count down in Update. Wandering alternates idle
 * and walking phases timed by _timeLeft. Chasing either heads for a point near the player's
 * FamilyPoint, at speeds chosen by whether the player runs or swims, or pursues the attack target
 * when attack mode is on. AttackEnemy turns attack mode on for ATTACK_TIME seconds, and each call
 * restarts that time. The body's attack-ended event and the target's death send the pet back to
 * chasing or wandering, and game pause and resume freeze the logic and the animator.
 */
using System.Collections.Generic;
using Velnotia;
using Velnotia.SimEngine;
using UnityEngine;

public class PetAi : MonoBehaviour
{
    public enum AiState
    {
        STATE_WANDERING,
        STATE_CHASING,
        STATE_ATTACKING,
        STATE_EATING
    }

    // переменная для состояний ходьбы
    public enum WanderState
    {
        STATE_IDLE,
        STATE_WALKING
    }

    public GameObject damageLabelPrefab;

    public float runAwayTime = 5.0f;

    public bool IsInteractNotFound;
    private const string CUBS = "Cubs";
    private const string ANIMALS = "Animals";

    /// <summary>
    /// Speeds written into Stats.runSpeed by RunToPlayerForward: the small-range value once the pet
    /// is inside the family point's radius, the big-range value while it is approaching.
    /// </summary>
    public const float CHASING_SPEED_SMALL_RANGE = 6.3f;
    public const float CHASING_SPEED_BIG_RANGE = 8.8f;
    public const float SWIMMING_SPEED_SMALL_RANGE = 2.5f;
    public const float SWIMMING_SPEED_BIG_RANGE = 3.9f;
    /// <summary>
    /// Tolerance for the float timers: a timer at or below EPS counts as run out.
    /// </summary>
    private const float EPS = 0.01f;
    /// <summary>
    /// Seconds that attack mode lasts after the latest AttackEnemy call.
    /// </summary>
    private const float ATTACK_TIME = 3f;

    private AnimalBehaviorTest _body;
    private AnimalMotor _motor; // ссылка на мотор животного
    private Stats _stats; // ссылка на характеристики животного
    private WanderState _wanderingState; // текущее состояние ходьбы

    private Vector3 _runDir;
    private Animator _animator;
    private LiveSystem _liveSys;
    private TextMesh _nameLabel;

    private AiState _aiState; // текущее состояние AI
    private List<GameObject> _closeTargets;
    private MobAi _closeTarget;
    private Vector3 _prevPlayerPos;

    // регулировка поведения
    public SkinnedMeshRenderer mobBodyRenderer;

    /// <summary>
    /// Random per-pet offset, x in [-10,10] and z in [-7,7], added to the FamilyPoint's local
    /// position so each pet gets its own target point near the player.
    /// </summary>
    private Vector3 _localOffset;

    // таймеры
    private float _attackTimeLeft;
    /// <summary>
    /// Seconds left in the current idle or walking phase; UpdateTimer clamps it at 0.
    /// </summary>
    private float _timeLeft;
    private bool _paused;
    /// <summary>
    /// Set when the pet gets within SmallRadius of its family point and kept until it leaves
    /// BigRadius, so the switch between approaching and following doesn't flip back and forth at
    /// one distance.
    /// </summary>
    private bool _reachedInner;
    /// <summary>
    /// When true, chasing pursues _closeTarget instead of the player, and the player-running check
    /// in FixedUpdate is skipped.
    /// </summary>
    private bool _isAttackMode;

    /// <summary>
    /// Player state from the previous checked fixed step, used to detect the step on which the
    /// player starts running.
    /// </summary>
    private AnimalBehaviorTest.AnimalState _lastPlayerState;

    #region Unity functions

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

    // Use this for initialization
    private void Start()
    {
        _body           = GetComponent<AnimalBehaviorTest>();
        _motor          = GetComponent<AnimalMotor>();
        _stats          = GetComponent<Stats>();
        _animator       = GetComponent<Animator>();
        _liveSys        = GetComponent<LiveSystem>();
        _nameLabel      = GetComponentInChildren<TextMesh>();

        // _body and _liveSys must be present on the same object, because Start dereferences them
        // without a check.
        _body.OnAttackEnded += OnAttackEnded;
        _liveSys.onDied += OnDied;

        var ctrl = GetComponent<CharacterController>();
        // RpgPlayerController.Instance must already exist when Start runs.
        var capsule = RpgPlayerController.Instance.GetComponent<CapsuleCollider>();

        // Stops this CharacterController from colliding with the player's capsule; the layer call
        // turns off collisions between the Animals and Cubs layers for every object, not just this
        // pet.
        Physics.IgnoreCollision(ctrl, capsule);
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer(ANIMALS), LayerMask.NameToLayer(CUBS));

        _localOffset = new Vector3(Random.Range(-10f, 10f), 0, Random.Range(-7f, 7f));
    }

    private void Update()
    {
        CheckUpdate();
    }

    private void FixedUpdate()
    {
        CheckFixedUpdate();

    }

    #endregion

    #region public interfaces methods

    /// <summary>
    /// Sets the target and turns on attack mode. A pet already attacking or eating keeps its state;
    /// otherwise it starts chasing.
    /// </summary>
    public void AttackEnemy(MobAi closeTarget)
    {
        _closeTarget = closeTarget;

        if (_aiState != AiState.STATE_ATTACKING && _aiState != AiState.STATE_EATING)
        {
            _aiState = AiState.STATE_CHASING;
        }

        _isAttackMode = true;

        _attackTimeLeft = ATTACK_TIME;
    }

    /// <summary>
    /// Ends in the eating state either way, just like StartEating.
    /// </summary>
    public void Eat()
    {
        if (_aiState != AiState.STATE_EATING)
        {
            _aiState = AiState.STATE_EATING;
        }
    }

    public void StartEating()
    {
        _aiState = AiState.STATE_EATING;
    }

    /// <summary>
    /// Ends the body's eating and returns to wandering in the idle phase, with whatever _timeLeft
    /// remains.
    /// </summary>
    public void EndEating()
    {
        _body.EndEat();
        Idle();
    }

    public void Idle()
    {
        _aiState = AiState.STATE_WANDERING;
        _wanderingState = WanderState.STATE_IDLE;
    }
    #endregion

    #region events handlers
    private void OnResumed()
    {
        _paused = false;

        _animator.speed = 1;

        if (_nameLabel)
        {
            _nameLabel.gameObject.SetActive(true);
        }
    }

    private void OnPaused()
    {
        _paused = true;
        _animator.speed = 0;

        if (_nameLabel)
        {
            _nameLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies one hit of Stats.attack to the target, or leaves attack mode if the target is
    /// already dead; _closeTarget must be set.
    /// </summary>
    private void OnAttack()
    {
        if (!_closeTarget.LS.isDead())
        {
            _closeTarget.LS.takeDamage(_stats.attack);
            GlobalAudioManager.PlaySound("attack");
        }
        else
        {
            StopAttack();
        }
    }

    /// <summary>
    /// Hands the body to BodyHider, removes the map marker image if there is a MapMarker, then
    /// spawns blood and plays a sound; BloodSpawner must be present.
    /// </summary>
    private void OnDied()
    {
        gameObject.AddComponent<BodyHider>().Activate();

        var marker = GetComponent<MapMarker>();
        if (marker != null)
        {
            Destroy(marker.MarkerImage.gameObject);
        }

        GetComponent<BloodSpawner>().SpawnBlood();

        GlobalAudioManager.PlaySound("hero_die");
    }

    /// <summary>
    /// Called by the body after each attack. A dead target ends the attack and zeroes the wander
    /// timer, so the next wander step picks a new phase at once. Otherwise the pet chases again,
    /// which re-enters attacking while the target is still in range.
    /// </summary>
    private void OnAttackEnded()
    {

        if (_closeTarget.LS.isDead())
        {
            _timeLeft = 0;
            StopAttack();
        }
        else
        {
            _aiState = AiState.STATE_CHASING;
        }
    }
    #endregion

    /// <summary>
    /// Maps the FamilyPoint's local position plus this pet's offset through the player's transform,
    /// so the point moves and turns with the player. Example: local (0,0,-2) plus offset (3,0,1)
    /// gives (3,0,-1) in player space.
    /// </summary>
    Vector3 FamilyPointPos()
    {
        return RpgPlayerController.Instance.transform.TransformPoint(RpgPlayerController.Instance.FamilyPoint.transform.localPosition + _localOffset);
    }


    private float DistanceToPlayer()
    {
        return ( Vector3.Distance(transform.position, RpgPlayerController.Instance.transform.position) );
    }

    /// <summary>
    /// True only when both the player and the target are alive and the target is within this pet's
    /// Stats.hitDistance.
    /// </summary>
    private bool PlayerTargetInAttackRange()
    {
        if(!RpgPlayerController.Instance.LS.isDead() && !_closeTarget.LS.isDead())
            return Vector3.Distance(transform.position, _closeTarget.transform.position) <= _stats.hitDistance;

        return false;
    }

    private void CheckWanderSubState()
    {
        switch (_wanderingState)
        {
            case WanderState.STATE_IDLE:
                _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE);
                break;
            case WanderState.STATE_WALKING:
                _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING);
                _motor.Walk();
                break;
        }
    }

    private void StopAttack()
    {
        _isAttackMode = false;

        _aiState = AiState.STATE_WANDERING;
        _attackTimeLeft = 0;
    }

    /// <summary>
    /// Acts only once _timeLeft has dropped to EPS or below. From idle, a player farther than its
    /// senseDistance starts a chase; otherwise the pet turns to a random heading and walks for 2 or
    /// 3 seconds, because the int overload of Random.Range excludes the maximum. From walking, it
    /// idles for 3, 4 or 5 seconds.
    /// </summary>
    private void ChangeState()
    {
        if (_timeLeft > EPS)
            return;

        switch (_wanderingState)
        {
            case WanderState.STATE_IDLE:
            {
                if ((DistanceToPlayer() > RpgPlayerController.Instance.STATS.senseDistance))
                {
                    _aiState = AiState.STATE_CHASING;
                }
                else
                {
                    transform.Rotate(0.0f, Random.Range(0, 360), 0.0f);
                    _timeLeft = Random.Range(2, 4);
                    _wanderingState = WanderState.STATE_WALKING;
                }

                break;   
            }
            case WanderState.STATE_WALKING:
                _timeLeft = Random.Range(3, 6);
                _wanderingState = WanderState.STATE_IDLE;
                break;
        }
    }

    /// <summary>
    /// Turns toward the player on the horizontal plane while the pet is farther than the player's
    /// hitDistance; once that close, it goes back to wandering.
    /// </summary>
    private void RunToPlayer()
    {
        if (DistanceToPlayer() > RpgPlayerController.Instance.STATS.hitDistance)
        {
            var newForward = RpgPlayerController.Instance.transform.position - transform.position;
            newForward.y = 0;
            transform.forward = newForward;
        }
        else
        {
            _aiState = AiState.STATE_WANDERING;
        }
    }

    /// <summary>
    /// Two-zone follow around the family point. While approaching, the pet faces the point at
    /// BigRangeSpeed until it is within SmallRadius. From then until it leaves BigRadius, it copies
    /// the player's facing at SmallRangeSpeed. With SmallRadius 2 and BigRadius 5, a pet at
    /// distance 4 keeps approaching if it has not yet reached 2, but keeps following if it has. On
    /// the step a boundary is crossed only the flag changes.
    /// </summary>
    private void RunToPlayerForward(float SmallRangeSpeed, float BigRangeSpeed)
    {
        var dist = Vector3.Distance(transform.position, FamilyPointPos());

        var insideBigRadius = dist < RpgPlayerController.Instance.FamilyPoint.BigRadius;
        var closeEnought = dist < RpgPlayerController.Instance.FamilyPoint.SmallRadius;

        if (_reachedInner)
        {
            if (!insideBigRadius) _reachedInner = false;
            else
            {
                ChangeRunningSpeed(SmallRangeSpeed);
                transform.forward = RpgPlayerController.Instance.transform.forward;
            }
        }
        else
        {
            if (closeEnought) _reachedInner = true;
            else
            {
                var newForward = (FamilyPointPos()) - transform.position;
                newForward.y = 0;
                transform.forward = newForward;
                ChangeRunningSpeed(BigRangeSpeed);
            }
        }  
    }

    private void LookAtTarget()
    {
        if ( _closeTarget == null ) return;

        var newForward = _closeTarget.transform.position - transform.position;
        newForward.y = 0;
        transform.forward = newForward;
    }

    private void ChangeRunningSpeed(float speed)
    {
        _stats.runSpeed = speed;
    }

    /// <summary>
    /// After t seconds, switches to chasing if the player is still running, whatever state the pet
    /// is in by then.
    /// </summary>
    private System.Collections.IEnumerator StartRunIn(float t)
    {
        yield return new WaitForSeconds(t);
        if (RpgPlayerController.Instance.IsRunning() )
        {
            _aiState = AiState.STATE_CHASING;
        }
    }

    private void CheckChasing()
    {
        if(!_isAttackMode)
        {
            SimpleChasing(); 
        }
        else
        {
            ChasingAndAttack();
        }
    }

    private void ChasingAndAttack()
    {
        if ( PlayerTargetInAttackRange() )
        {
            _aiState = AiState.STATE_ATTACKING;
        }
        else if ( _closeTarget.LS.isDead() )
        {
            _aiState = AiState.STATE_WANDERING;
        }
        else
        {
            LookAtTarget();
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
            _motor.Run();
        }
    }
    
    /// <summary>
    /// Running on land uses the chasing speeds. Swimming uses the swimming speeds at half animation
    /// speed, and swimming in place uses a tenth of them (0.25 and 0.39). Otherwise the pet only
    /// turns toward the player.
    /// </summary>
    private void SimpleChasing()
    {
        if ( RpgPlayerController.Instance.IsRunning() && !RpgPlayerController.Instance.IsSwiming)
        {
            RunToPlayerForward(CHASING_SPEED_SMALL_RANGE, CHASING_SPEED_BIG_RANGE);
            _body.ChangeAnimatorSpeed(1);
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
            _motor.Run();
        }
        else if ( RpgPlayerController.Instance.IsSwiming && RpgPlayerController.Instance.IsMoving )
        {
            RunToPlayerForward(SWIMMING_SPEED_SMALL_RANGE, SWIMMING_SPEED_BIG_RANGE);
            _body.ChangeAnimatorSpeed(0.5f);
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
            _motor.Run();
        }
        else if(RpgPlayerController.Instance.IsSwiming && !RpgPlayerController.Instance.IsMoving)
        {
            RunToPlayerForward(SWIMMING_SPEED_SMALL_RANGE/10, SWIMMING_SPEED_BIG_RANGE/10);
            _body.ChangeAnimatorSpeed(0.5f);
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
            _motor.Run();
        }
        else
        {
            RunToPlayer();
            _body.ChangeAnimatorSpeed(1);
            _body.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING);
            _motor.Run();
        }  
    }

    private void CheckUpdate()
    {
        if (_paused) 
        {
            return;
        }
        UpdateTimer();

        
        // Attack mode ends when this countdown reaches EPS; with deltaTime 0.02, a fresh 3-second
        // countdown ends after about 150 frames.
        if ( _attackTimeLeft > EPS )
        {
            _attackTimeLeft -= Time.deltaTime;
            if ( _attackTimeLeft <= EPS )
            {
                StopAttack();
            }
        }
    }

    private void UpdateTimer()
    {
        if ( _timeLeft <= 0 ) return;

        _timeLeft -= Time.deltaTime;

        if (_timeLeft < 0)
        {
            _timeLeft = 0;
        }
    }

    private void CheckFixedUpdate()
    {
        if (_paused)
            return;

        if (GameController.Instance != null)
        {
            // The pet is frozen while the character screen is open; unless IsInteractNotFound is
            // set, it is also frozen while RpgData.FindMate is false.
            var isFrozen = IsInteractNotFound
                ? GameController.Instance.IsOpenedCharacterScreen
                : GameController.Instance.IsOpenedCharacterScreen || !RpgData.FindMate;

            if (isFrozen)
                return;
        }

        if (!_isAttackMode)
        {
            var playerState = RpgPlayerController.Instance.BEHAVIOR.State;
            // On the step the player switches to running, a chase start is scheduled half a second
            // later; each such switch starts its own coroutine.
            if (playerState == AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING)
            {
                if (_lastPlayerState != playerState)
                {
                    StartCoroutine(StartRunIn(0.5f));
                } 
            }
            // Not updated in attack mode, so after an attack the player's state is compared with
            // the one last seen before it.
            _lastPlayerState = playerState;
        }

        switch (_aiState)
        {
            case AiState.STATE_WANDERING:
                ChangeState();
                CheckWanderSubState();
                break;
            case AiState.STATE_CHASING:
                CheckChasing();
                break;
            // The attacking and eating branches keep facing the target and repeat the body action,
            // but they never change _aiState themselves.
            case AiState.STATE_ATTACKING:
                LookAtTarget();
                _body.Attack();
                break;   
            case AiState.STATE_EATING:
                LookAtTarget();
                _body.Eat();
                break;
        }
    }
}
