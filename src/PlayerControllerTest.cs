/*
 * Drives one player-controlled AnimalBehaviorTest every frame from keyboard, joystick and
 * on-screen CnControls input. Each frame it reads the skill buttons and highlights the nearest
 * other animal within hit distance. When the attack button fires in range, it applies damage; when
 * the player is not attacking, it picks a movement state and motor call. AttachTarget subscribes
 * to the target's LiveSystem events for the health bar and death handling, and caches the _motor
 * and _stats that Update relies on; Start calls it before the first Update. The timed attack
 * boost, slider countdown, blood effect and delayed sounds run as coroutines started from these
 * paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velnotia;
using Velnotia.SimEngine;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControllerTest : MonoBehaviour
{
    public AnimalBehaviorTest target;
    public SmoothFollow cameraFollow;
    public MapCanvasController miniMap;

    public Image PlayerHealthBar;
    public Text PlayerHealthLabel;


    public GameObject canAttackLabel;
    public GameObject playerControllerScreen;
    public GameObject incAttackFxPrefab;
    public Slider slider;

    public GameObject damageLabelPrefab;
    public GameObject healEffectPrefab;
    public GameObject bloodEffectPrefab;
    public Transform bloodPosition;


    /// <summary>
    /// Holds whichever animal AttachTarget last attached; being static, it is one value shared by
    /// every instance of this component.
    /// </summary>
    public static AnimalBehaviorTest playerObject;

    private AbstractMotor _motor;
    private GameObject _attackTarget;
    private Stats _stats;

    /// <summary>
    /// Set by AttackBtnAction and read by hitBtn. It is cleared at the end of each Update that gets
    /// past the alive check, so a press counts for one frame only; while the target is dead it
    /// stays set.
    /// </summary>
    private bool _attackBtnPressed;
    /// <summary>
    /// Keeps IntAttack from stacking its +8 boost; DisableIncAttackSkill clears it after 5 seconds.
    /// </summary>
    private bool _isIncAttackSkillActive;


    /// <summary>
    /// Angle comes from Vector3.Angle, so it is unsigned, 0 to 180 degrees, between main's forward
    /// and the direction to nearest. Both limits are inclusive: with hitDistance 2 and hitAngle 45,
    /// a target 1.5 away at 30 degrees can be attacked, but the same target at 50 degrees cannot.
    /// </summary>
    private CombatData GetCombatData(GameObject main, GameObject nearest, float hitDistance, float hitAngle)
    {
        CombatData combatData = new CombatData();
        float dist = Vector3.Distance(main.transform.position, nearest.transform.position);
        float angle = Vector3.Angle(main.transform.forward, nearest.transform.position - main.transform.position);

        combatData.Distance = dist;
        combatData.Angle = angle;

        combatData.CanAttack = dist <= hitDistance && angle <= hitAngle;

        return combatData;
    }


    // Use this for initialization
    void Start()
    {
        AttachTarget(target);
        StartCoroutine(StartShowAds());
    }

    IEnumerator StartShowAds()
    {
        while (true) 
        {
            yield return new WaitForSeconds(80f);
        }
    }

    /// <summary>
    /// Adds 8 to the target's attack for 5 seconds and puts the effect 3.45 units above the
    /// target's origin. DisableIncAttackSkill removes the boost, and ResetSlider drains the slider
    /// over the same 5 seconds.
    /// </summary>
    public void IntAttack()
    {
        if (!_isIncAttackSkillActive)
        {
            var fx = Instantiate(incAttackFxPrefab);
            fx.transform.SetParent(target.transform);
            fx.transform.localPosition = new Vector3(0, 3.45f, 0);
            _isIncAttackSkillActive = true;
            _stats.attack += 8;
            StartCoroutine(DisableIncAttackSkill());
            StartCoroutine(ResetSlider());
        }
    }

    /// <summary>
    /// Subtracts 1/5 of the slider's range per second, so at 60 fps each frame removes about 0.0033
    /// and the slider empties after about 5 seconds. The loop ends once the value is no longer
    /// above 0.
    /// </summary>
    IEnumerator ResetSlider()
    {
        slider.value = 1f;
        var time = 5f;
        var dx = 1f / time;

        while (slider.value > 0.0f)
        {
            slider.value -= dx * Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Subtracts exactly the +8 that IntAttack added, then allows IntAttack to run again.
    /// </summary>
    IEnumerator DisableIncAttackSkill()
    {
        yield return new WaitForSeconds(5.0f);
        _stats.attack -= 8;
        _isIncAttackSkillActive = false;
    }

    /// <summary>
    /// Unsubscribes from the previous target only when a different one was attached. It then wires
    /// events, camera and minimap to the new target and caches its motor and Stats.
    /// </summary>
    public void AttachTarget(AnimalBehaviorTest newTarget)
    {
        if (target != null && target != newTarget)
        {
            target.OnAttackEnded -= OnAttackEnded;
            target.GetComponent<LiveSystem>().onHealthChanged -= UpdateHealthData;
            target.GetComponent<LiveSystem>().onDied -= OnPlayerDied;
        }

        target = newTarget;
        target.OnAttackEnded += OnAttackEnded;
        cameraFollow.target = target.transform;
        miniMap.playerTransform = target.transform;
        _motor = target.GetComponent<AbstractMotor>();
        _stats = target.GetComponent<Stats>();


        playerObject = target;
        
        target.GetComponent<LiveSystem>().onHealthChanged += UpdateHealthData;
        target.GetComponent<LiveSystem>().onDied += OnPlayerDied;

        // Refreshes the bar right away, so the UI shows the new target's health before any change
        // event arrives.
        UpdateHealthData();
    }

    /// <summary>
    /// The animal dies with its health; clear the highlight so it does not stay on the last target
    /// after death.
    /// </summary>
    void OnPlayerDied()
    {
        target.Die();

        if (_attackTarget != null)
        {
            _attackTarget.GetComponentInChildren<HighlightCircle>().Disable();
        }

        // The game-over screen reuses playerControllerScreen and appears 3 seconds after death.
        StartCoroutine(ShowGameOverScreen());
    }


    IEnumerator ShowGameOverScreen()
    {
        yield return new WaitForSeconds(3.0f);
        playerControllerScreen.SetActive(true);
    }

    public void RestartGame()
    {
    }

    void OnAttackEnded()
    {
        Debug.Log("Attack ended");
    }


    /// <summary>
    /// Update calls this only right after CanAttack returned true, which guarantees _attackTarget
    /// is set. The damage is the current attack, including any IntAttack boost.
    /// </summary>
    void OnAttack()
    {
        var live = _attackTarget.GetComponent<LiveSystem>();
        live.takeDamage(_stats.attack);

        Debug.Log("Attack: " + _stats.attack);

        RpgUtils.SpawnDamageLabel(_attackTarget, damageLabelPrefab, _stats.attack, false);

        // Blood appears 0.5 seconds later at bloodPosition rather than on the target, and is
        // destroyed 4 seconds after that.
        SpawnBlood();
    }

    /// <summary>
    /// Lets a UI button trigger an attack through the same hitBtn check as the keys.
    /// </summary>
    public void AttackBtnAction()
    {
        _attackBtnPressed = true;
    }

    public void HealSkill()
    {
        var fx = Instantiate(healEffectPrefab);
        fx.transform.SetParent(target.transform);
        fx.transform.localPosition = new Vector3(0, 3.45f, 0);
    }

    /// <summary>
    /// Scales the bar's width by getHealthLevel, so 0.5 gives half width, and the label shows
    /// current over max health.
    /// </summary>
    void UpdateHealthData()
    {
        var live = target.GetComponent<LiveSystem>();
        var level = live.getHealthLevel();

        PlayerHealthBar.rectTransform.localScale = new Vector3(level, 1, 1);
        PlayerHealthLabel.text = live.CurrentHealth.ToString() + "/" + live.MaxHealth;
    }

    public void LookAtEnemy()
    {
        if (_attackTarget)
        {
            var enemyPos = _attackTarget.transform.position;
            // Flattening the enemy position to the player's height makes LookAt turn only around
            // the vertical axis, without tilting.
            enemyPos.y = target.transform.position.y;
            target.transform.LookAt(enemyPos);
        }
    }

    /// <summary>
    /// Has side effects every call: it unhighlights the old target, reselects the nearest animal
    /// and highlights it. The highlight therefore follows the nearest animal in range even when the
    /// angle test fails.
    /// </summary>
    private bool CanAttack()
    {
        if (_attackTarget != null)
        {
            _attackTarget.GetComponentInChildren<HighlightCircle>().Disable();
        }

        _attackTarget = GetNearestObject(_stats.hitDistance);

        if (_attackTarget)
        {
            _attackTarget.GetComponentInChildren<HighlightCircle>().Enable();
            var combatData = GetCombatData(target.gameObject, _attackTarget, _stats.hitDistance, _stats.hitAngle);
            return combatData.CanAttack;
        }


        return false;
    }

    /// <summary>
    /// Uses Physics.OverlapSphere and skips the player's own collider and any collider without
    /// AnimalBehaviorTest. It keeps the candidate whose transform is closest. The first candidate
    /// seeds nearest and then compares equal to itself, so it stays until a strictly closer one
    /// appears. Returns null when nothing qualifies.
    /// </summary>
    private GameObject GetNearestObject(float radius)
    {
        var surroundings = Physics.OverlapSphere(target.transform.position, radius);
        var targetCollider = target.GetComponent<Collider>();
        Collider nearest = null;

        foreach (var col in surroundings)
        {
            if (col == targetCollider)
            {
                continue;
            }

            var behavior = col.GetComponent<AnimalBehaviorTest>();

            if (!behavior)
            {
                continue;
            }

            if (!nearest)
            {
                nearest = col;
            }

            if (Vector3.Distance(target.transform.position, col.transform.position) <
                Vector3.Distance(target.transform.position, nearest.transform.position))
            {
                nearest = col;
            }
        }

        if (nearest)
        {
            return nearest.gameObject;
        }

        return null;
    }


    public void LoadMenu()
    {
    }

    void SpawnBlood()
    {
        StartCoroutine(SpawnBloodCoroutine());
    }


    IEnumerator SpawnBloodCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        var blood = Instantiate(bloodEffectPrefab);
        blood.transform.position = bloodPosition.position;
        Destroy(blood, 4f);
    }

    /// <summary>
    /// Plays the swing sound 0.35 seconds after the attack starts.
    /// </summary>
    IEnumerator PlaySweepSound()
    {
        yield return new WaitForSeconds(0.35f);
        GlobalAudioManager.PlaySound("sweep");
    }

    IEnumerator PlayHitSound()
    {
        yield return new WaitForSeconds(0.35f);
        GlobalAudioManager.PlaySound("sweep");
    }


    /// <summary>
    /// Order matters here: the alive check first, then skills, then the per-frame CanAttack that
    /// updates the highlight and label, then the attack, then movement when not attacking, and
    /// finally clearing the UI attack flag.
    /// </summary>
    void Update()
    {
        if (!target.IsAlive)
        {
            canAttackLabel.SetActive(false);
            return;
        }

        var focus = FocusBtn();
        var skill1 = Skill1Btn();
        var skill2 = Skill2Btn();


        if (focus)
        {
            LookAtEnemy();
        }

        if (skill1)
        {
            IntAttack();
        }

        if (skill2)
        {
            HealSkill();
        }


        float horAxis = getHorizontalAxis();
        float verAxis = getVerticalAxis();
        var keyMove = Mathf.Abs(horAxis) > 0.1f || Mathf.Abs(verAxis) > 0.1f;
        var canAttack = CanAttack();


        if (canAttack)
        {
            canAttackLabel.SetActive(true);
        }
        else
        {
            canAttackLabel.SetActive(false);
        }


        // A new attack starts only when none is in progress. Damage is applied at the press, based
        // on this frame's CanAttack result.
        if (hitBtn() && !target.IsAttacking)
        {
            target.Attack();

            if (canAttack)
            {
                OnAttack();
                StartCoroutine(PlayHitSound());
            }
            else
            {
                StartCoroutine(PlaySweepSound());
            }
        }


        if (!target.IsAttacking)
        {
            if (keyMove)
            {
                // Vertical axis thresholds work like this: above 0.3 runs, above 0.1 up to 0.3
                // walks, and below -0.1 walks back. So 0.5 runs, while 0.3 and 0.2 walk. Values
                // between -0.1 and 0.1 fall through to the turn block.
                if (verAxis > 0.3)
                {
                    target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING, false);
                    _motor.Run();
                }
                else if (verAxis < -0.1f)
                {
                    target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING_BACK, false);
                    _motor.WalkBack();
                }
                else if (verAxis > 0.1f)
                {
                    target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING, false);
                    _motor.Walk();
                }
            }
            else
            {
                target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_IDLE, false);
            }


            if (Mathf.Abs(horAxis) > 0.1f)
            {
                _motor.Turn(horAxis);

                // Turning in place, with almost no vertical input, still shows the walking state.
                if (Mathf.Abs(verAxis) < 0.1f)
                {
                    target.EnableState(AnimalBehaviorTest.AnimalState.ANIMAL_WALKING, false);
                }
            }
        }

        _attackBtnPressed = false;
    }

    /// <summary>
    /// A non-zero on-screen joystick value wins; otherwise the Unity Input axis, such as keyboard
    /// W, is used.
    /// </summary>
    private float getVerticalAxis()
    {
        var axis = CnInputManager.GetAxis("Vertical");
        var unityAxis = Input.GetAxis("Vertical");

        if (axis != 0.0f)
        {
            return axis;
        }

        return unityAxis;
    }

    private float getHorizontalAxis()
    {
        var axis = CnInputManager.GetAxis("Horizontal");
        var unityAxis = Input.GetAxis("Horizontal");

        if (axis != 0.0f)
        {
            return axis;
        }

        return unityAxis;
    }

    private bool hitBtn()
    {
        // Attack input comes from joystick button 0, the Space key or the UI flag, each true for
        // one frame.
        return Input.GetKeyDown("joystick 1 button 0") || Input.GetKeyDown(KeyCode.Space) || _attackBtnPressed;
    }

    private bool FocusBtn()
    {
        return Input.GetKeyDown("joystick 1 button 1");
    }

    private bool Skill1Btn()
    {
        return Input.GetKeyDown("joystick 1 button 3");
    }

    private bool Skill2Btn()
    {
        return Input.GetKeyDown("joystick 1 button 2");
    }
}

/// <summary>
/// Holds the result of GetCombatData, with Angle in degrees.
/// </summary>
public class CombatData
{
    public float Distance { get; set; }
    public float Angle { get; set; }
    public Boolean CanAttack { get; set; }
}
