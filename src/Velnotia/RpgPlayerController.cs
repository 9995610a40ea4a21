/*
 * Drives the player character: it reads input flags and axes, pays for attacks and running with an
 * energy pool, regenerates health and energy, and deals damage to the nearest MobAi. Awake caches
 * the sibling components, and OnEnable hooks their health, XP, level and stats events to UI
 * refresh methods. UI buttons only set one-shot flags. CheckFixedUpdate consumes these flags once
 * per physics step and then clears them, while CheckUpdate handles regeneration and the energy
 * cost of running. Energy lives in memory in _mana; its maximum is derived from RpgSystem.ManaPts,
 * and pets are told to mirror eating, idling and attacking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MalbersAnimations;
using UnityEngine;
using Velnotia.SimEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CnControls;
using UnityLogger;

namespace Velnotia
{
    [RequireComponent(typeof(LiveSystem))]
    [RequireComponent(typeof(AnimalBehaviorTest))]
    public class RpgPlayerController : MonoBehaviour
    {
        private static ILog Log = LogManager.GetLogger("RpgPlayerController");

        /// <summary>
        /// Set in Awake, so if more than one instance exists, the one whose Awake ran last is the
        /// one held here.
        /// </summary>
        public static RpgPlayerController Instance;

        [Space(10f)]
        [Header("Family")]
        public FamilyPointStats FamilyPoint;

        private float _angleCorection = 30f;
        [Space(10f)]
        [Header("Grab The In the mouth")]
        public Transform MouthParent;

        [HideInInspector]
        public IGrabbable GrabTheVictimGO;

        public bool IsGrabbing { get; private set; }

        /// <summary>
        /// One-shot input flags: public methods set them, and CheckFixedUpdate acts on them and
        /// resets them all except _grab and _endEat.
        /// </summary>
        private bool _attackBtnPressed;
        private bool _attack2;
        private bool _layDown;
        private bool _eat;
        private bool _grab;
        private bool _endEat;
        private bool _sleep;
        private bool _roar;
        private bool _jump;

        private bool _paused;

        private bool _isRunningAnimationPlaying;

        public LiveSystem LS { get; private set; }
        public MalbersInput BEHAVIOR { get; private set; }
        public Stats STATS { get; private set; }
        public RpgSystem RPGSYS { get; private set; }

        private bool _askForVideoAds = true;

        /// <summary>
        /// Seconds left before regeneration may resume; 0 means regeneration is active.
        /// </summary>
        private float _restoreTimer;

        /// <summary>
        /// These accumulators hold fractional regeneration or drain, so that only whole points are
        /// applied to the integer pools.
        /// </summary>
        private float _hpAccum;
        private float _manaAccum;
        private float _manaAccumRunning;

        private bool _wasRunning;

        private readonly List<GameObject> _closeTargets = new List<GameObject>();

        public List<GameObject> CloseTargets
        {
            get { return _closeTargets; }
        }

        private readonly List<PetAi> _pets = new List<PetAi>();

        private Animator _animator;

        public Action<int> OnManaLevelChanged;

        private int _mana;

        private bool _miss;

        private bool _canSpawnNoManaLabel = true;

        private void OnDrawGizmos()
        {
        }

        /// <summary>
        /// Relies on Awake having assigned LS and RPGSYS, which Unity guarantees by running Awake
        /// before OnEnable on the same component.
        /// </summary>
        private void OnEnable()
        {
            LS.onHealthChanged += UpdateHealthData;
            LS.onDied += OnPlayerDied;

            RPGSYS.onXpChanged += UpdatePlayerXp;
            RPGSYS.OnLevelUp += OnLvlUp;
            RPGSYS.onStatsChanged += UpdateHealthData;
            RPGSYS.onStatsChanged += UpdateManaData;

            if (GameController.Instance != null)
            {
                GameController.Instance.OnResumed += OnResumed;
                GameController.Instance.OnPaused += OnPaused;
            }
        }

        /// <summary>
        /// Unsubscribes exactly what OnEnable added, so that a disabled player gets no UI
        /// callbacks.
        /// </summary>
        private void OnDisable()
        {
            LS.onHealthChanged -= UpdateHealthData;
            LS.onDied -= OnPlayerDied;

            RPGSYS.onXpChanged -= UpdatePlayerXp;
            RPGSYS.OnLevelUp -= OnLvlUp;
            RPGSYS.onStatsChanged -= UpdateHealthData;
            RPGSYS.onStatsChanged -= UpdateManaData;

            if (GameController.Instance != null)
            {
                GameController.Instance.OnResumed -= OnResumed;
                GameController.Instance.OnPaused -= OnPaused;
            }
        }

        private void Awake()
        {
            Instance = this;
            BEHAVIOR = GetComponentInChildren<MalbersInput>();
            LS = GetComponent<LiveSystem>();
            STATS = GetComponent<Stats>();
            RPGSYS = GetComponent<RpgSystem>();
            _animator = GetComponent<Animator>();

            // At home, energy is never spent, there is no target search, and running has no cost.
            _isAtHome = SceneManager.GetActiveScene().name == "HomeSceneIsland";
        }

        private bool _isAtHome;

        // Use this for initialization
        private void Start()
        {
            // Energy starts full on every load, because _mana is not saved the way the RpgSystem
            // stats are.
            _mana = MaxMana();

            UpdateManaData();
            UpdatePlayerLvl(RPGSYS.CurrentLevel);
            UpdatePlayerXp();
            
            FindPets();

            SetInitialPosition();
            
            UpdateHealthData();
        }

        /// <summary>
        /// Any hit postpones regeneration for PlayerConfig.RestoreStatsDelay seconds.
        /// </summary>
        public void TakeDamage(int dmg)
        {
            LS.takeDamage(dmg);
            ResetRestoreTimer();
        }

        private void Update()
        {
            CheckUpdate();
        }

        private void FixedUpdate()
        {
            CheckFixedUpdate();
        }

        public int MaxMana()
        {
            // Example: base energy plus ManaPts times EnergyPerPoint, so 3 points at 10 per point
            // add 30.
            return PlayerConfig.MaxEnergy + RPGSYS.ManaPts * PlayerConfig.EnergyPerPoint;
        }

        public int CurrentMana()
        {
            return _mana;
        }

        /// <summary>
        /// Ignored while dead. Otherwise the value is clamped to the maximum: for example, with a
        /// maximum of 100 and 90 held, adding 25 gives 100.
        /// </summary>
        public void AddMana(int amount)
        {
            if (LS.isDead())
            {
                return;
            }

            _mana += amount;
            int maxMana = MaxMana();
            if (_mana > maxMana)
            {
                _mana = maxMana;
            }
            ManaLevelChanged();
        }

        /// <summary>
        /// Free at home, so attacks there cost nothing. Elsewhere the value floors at 0 and never
        /// goes negative.
        /// </summary>
        public void ReduceMana(int amount)
        {
            if (_isAtHome)
            {
                return;
            }

            _mana -= amount;
            if (_mana < 0)
            {
                _mana = 0;
            }
            ManaLevelChanged();
        }

        public bool HasEnoughMana(int amount)
        {
            // Spending the exact remainder counts as enough.
            return _mana - amount >= 0;
        }

        public void ManaLevelChanged()
        {
            UpdateManaData();
            if (OnManaLevelChanged != null)
            {
                OnManaLevelChanged(_mana);
            }
        }

        public int GetCurrentAttack()
        {
            int bonus = 0;
            
            if(RpgData.IsHomeElementUnlocked(HomeItemType.ISLAND_STATUE_OF_MASTER_CHEE))
            {
                bonus = PlayerConfig.MasterCheeAttackInc;
            }
            
            // Base attack, plus a flat bonus when that home element is unlocked, plus AttackPts
            // times AttackPerPoint.
            return STATS.attack + bonus + RPGSYS.AttackPts * PlayerConfig.AttackPerPoint;
        }

        public int GetCurrentCrit()
        {
            return STATS.critPercents;
        }

        public void LoadMenu()
        {
            LoadingSceneController.LoadScene("StartSceneIsland");
        }

        public void PlaySound(string soundKey)
        {
            GlobalAudioManager.PlaySound(soundKey);
        }

        public void StopSound(string soundKey)
        {
            GlobalAudioManager.StopSound(soundKey);
        }

        public bool IsAttackAnimationPlaying
        {
            get { return BEHAVIOR.IsAttacking; }
        }

        public bool IsRunning()
        {
            // Requires both the toggled running state and real stick input above the 0.1
            // threshold.
            return RPGSYS.IsRunning && _isMoving;
        }

        public bool IsRunningAnimationPlaying
        {
            get { return BEHAVIOR.IsRunning; }
        }

        public bool IsSwiming
        {
            get { return BEHAVIOR.IsSwimming; }
        }

        public bool IsMoving
        {
            get { return _isMoving; }
        }

        public void Ressurect(bool fullHP = false)
        {
            // Setting _isAlive makes CheckFixedUpdate run again after the death step stopped it.
            _isAlive = true;
            BEHAVIOR.Ressurect();
            GeneralActions.Instance.SetJoystick(true);
            LS.Resurrect(fullHP);
        }

        public void SetInitialPosition()
        {
            // Requires a PlayerPosMarker in the scene; the player is snapped to its position and
            // rotation.
            var marker = FindObjectOfType<PlayerPosMarker>().transform;
            transform.position = marker.position;
            transform.rotation = marker.rotation;
        }

        public void MakeClosedTargetPeaceful()
        {
            if (_nearest != null)
            {
                _nearest.MakePeaceful();
            }
        }

        /// <summary>
        /// The dot product of the other's forward vector with the vector from the other to the
        /// player is negative only when the player is in the half-space behind it.
        /// </summary>
        private bool IsPlayerBehind(Transform other)
        {
            Vector3 dirToAttacker = (transform.position - other.position);
            return (Vector3.Dot(other.transform.forward, dirToAttacker) < 0f);
        }

        /// <summary>
        /// Gives 0 when the player is directly behind the other and 180 when directly in front of
        /// it.
        /// </summary>
        private float GetAngleBehind(Transform other)
        {
            Vector3 back = -other.forward;
            Vector3 dir = transform.position - other.position;
            return Mathf.Abs(Vector3.Angle(back, dir));
        }

        private IEnumerator ShowGameOverScreen()
        {
            // The 3-second wait lets the death play out before the restart.
            yield return new WaitForSeconds(3f);

            if (_askForVideoAds)
            {
                if (CoreConfig.NextScene != "snowscene")
                {
                    GameController.Instance.RestartGameAndAskForAdsWatching();
                }
                else
                {
                    GameController.Instance.RestartGame();
                }
            }
            else
            {
                GameController.Instance.RestartGame();
            }

            // The flag flips on each death, so the ad-watching restart is offered on alternating
            // deaths and never when the next scene is snowscene.
            _askForVideoAds = !_askForVideoAds;
        }

        private void SpawnLevelUpPrefab()
        {
            GameObject go = Instantiate(PrefabManager.LevelUp);

            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
        }

        public void LookAtPos(Vector3 position)
        {
            Vector3 lookPos = position;
            // The target height is flattened to the player's own height, so the player turns only
            // around the vertical axis.
            lookPos.y = transform.position.y;
            transform.LookAt(lookPos);
        }

        private void CheckLookAt()
        {
            if (_nearest != null)
            {
                LookAtPos(_nearest.gameObject.transform.position);
            }
        }

        public void ResetRestoreTimer()
        {
            _restoreTimer = PlayerConfig.RestoreStatsDelay;
        }

        public const float DestroyLableTime = 4f;

        private IEnumerator ResetLabelDelay()
        {
            yield return new WaitForSeconds(3f);
            _canSpawnNoManaLabel = true;
        }

        /// <summary>
        /// Colliders without a MobAi are skipped, and on equal distances the first mob found is
        /// kept. Returns null when no mob is inside the radius.
        /// </summary>
        private MobAi GetNearestObject(float radius)
        {
            var hits = Physics.OverlapSphere(transform.position, radius);

            MobAi closest = null;
            float distance = 0f;

            foreach (Collider element in hits)
            {
                var mobElement = element.GetComponent<MobAi>();

                if (mobElement != null)
                {
                    if (closest == null)
                    {
                        closest = mobElement;
                        distance = Vector3.Distance(transform.position, closest.transform.position);
                    }
                    else
                    {
                        float dist = Vector3.Distance(transform.position, element.transform.position);

                        if (dist < distance)
                        {
                            distance = dist;
                            closest = mobElement;
                        }
                    }
                }
            }

            return closest;
        }

        private MobAi _nearest;

        private bool _isMoving;

        float GetVerticalAxis()
        {
            // The on-screen stick wins whenever it reports a nonzero value; otherwise the keyboard
            // or gamepad axis is used.
            float cnAxis = CnInputManager.GetAxis("Vertical");
            float unityAxis = Input.GetAxis("Vertical");

            if (cnAxis != 0f)
            {
                return cnAxis;
            }

            return unityAxis;
        }

        float GetHorizontalAxis()
        {
            float cnAxis = CnInputManager.GetAxis("Horizontal");
            float unityAxis = Input.GetAxis("Horizontal");

            if (cnAxis != 0f)
            {
                return cnAxis;
            }

            return unityAxis;
        }

        private void OnResumed()
        {
            _paused = false;
            _animator.speed = 1f;
        }

        /// <summary>
        /// A speed of 0 freezes the animations, and _paused makes both update loops return early
        /// until OnResumed.
        /// </summary>
        private void OnPaused()
        {
            _paused = true;
            _animator.speed = 0f;
        }

        private bool _isAlive = true;

        public void Eat()
        {
            _eat = true;
            EatPets();
        }

        public void EndEat()
        {
            _endEat = true;
            PetsEndEat();
            PetsIdle();
        }

        /// <summary>
        /// IsGrabbing flips at once. The grab animation is requested for 0.6 seconds, and only then
        /// is the victim attached or released. GrabTheVictimGO must already be assigned.
        /// </summary>
        public void GrabTheVictim()
        {
            IsGrabbing = !IsGrabbing;

            StartCoroutine(GrabTheVictimWithDelay(0.6f));
        }

        public void DropTheVictimImmediately()
        {
            IsGrabbing = false;
            GrabTheVictimGO.BeenDropped();
        }

        IEnumerator GrabTheVictimWithDelay(float delay)
        {
            // _grab is not in CheckFixedUpdate's reset list, so BEHAVIOR.Grab is called on every
            // physics step during the delay.
            _grab = true;
            yield return new WaitForSeconds(delay);
            _grab = false;

            if (IsGrabbing)
            {
                // Parenting to MouthParent makes the victim follow the mouth.
                GrabTheVictimGO.gameObject.transform.SetParent(MouthParent);
                GrabTheVictimGO.BeenGrabbed();
            }
            else
            {
                GrabTheVictimGO.BeenDropped();
            }
        }

        public void Sleep()
        {
            if (!BEHAVIOR.IsSleeping)
            {
                _sleep = true;
            }
        }

        public void Roar()
        {
            if (!BEHAVIOR.IsRoaring)
            {
                _roar = true;
            }
        }

        public void LayDown()
        {
            _layDown = true;
        }

        public void Jump()
        {
            _jump = true;
        }

        public void AttackBtnAction()
        {
            _attackBtnPressed = true;
        }

        public void Attack2Action()
        {
            _attack2 = true;
        }

        /// <summary>
        /// Grants the STATS reward amounts of XP, energy and health together; the XP is scaled
        /// further inside IncXp.
        /// </summary>
        public void DrinkWater()
        {
            RPGSYS.IncXp(STATS.rewardXp);
            AddMana(STATS.rewardMana);
            LS.incHealth(STATS.rewardHealth);

            RewardLabelsSystem.Show(gameObject, STATS.rewardMana, STATS.rewardHealth, STATS.rewardXp);
        }

        public void EatEnemy()
        {
            if (_nearest != null)
            {
                LookAtPos(_nearest.gameObject.transform.position);
            }
            DrinkWater();
        }

        private void OnAttack(float times = 1f)
        {
            if (_nearest == null)
            {
                return;
            }

            // Pets are sent against the target before the range check, so they join in even when
            // this hit misses.
            PetAttack(_nearest);

            // Range(0, 100) returns 0..99, so a crit chance of n percent crits on n of the hundred rolls.
            bool isCritical = UnityEngine.Random.Range(0, 100) < GetCurrentCrit();
            int damage = (int)(GetCurrentAttack() * times);
            if (isCritical)
            {
                damage += (int)(damage * .25f);
            }

            CombatData attackerCombatData = RpgUtils.GetCombatData(gameObject, _nearest.gameObject, STATS.hitDistance, STATS.hitAngle);

            if (attackerCombatData.CanAttack)
            {
                //for stealth attack
                if (_nearest.IsWandering())
                {
                    bool isBehind = IsPlayerBehind(_nearest.transform);
                    if (isBehind)
                    {
                        bool isStealthAngle = GetAngleBehind(_nearest.transform) <= PlayerConfig.StealthAttackAngle;
                        if (isStealthAngle)
                        {
                            damage *= 2;
                            StealthAttack();
                        }
                    }
                }

                _nearest.LS.takeDamage(damage);

                RpgUtils.SpawnDamageLabelTMPro(_nearest.gameObject, PrefabManager.DamageLabel, damage, isCritical);
            }
        }

        private void StealthAttack()
        {
            RpgUtils.SpawnTMProLabelOverObject(_nearest.gameObject, PrefabManager.StealthAttackLabel);
            GlobalAudioManager.PlaySound("sneak_attack");
        }

        private void PounceAttack()
        {
            RpgUtils.SpawnTMProLabelOverObject(_nearest.gameObject, PrefabManager.PouncedAttackLabel);
        }

        private void OnPounce()
        {
            if (_nearest == null)
            {
                return;
            }

            PetAttack(_nearest);

            bool isCritical = UnityEngine.Random.Range(0, 100) < GetCurrentCrit();
            int damage = GetCurrentAttack();
            if (isCritical)
            {
                damage += (int)(damage * .25f);
            }

            //for pounce there should be dublicated distance
            float distance = STATS.hitDistance * 2f;
            CombatData attackerCombatData = RpgUtils.GetCombatData(gameObject, _nearest.gameObject, distance, STATS.hitAngle);

            if (!attackerCombatData.CanAttack)
            {
                return;
            }

            int finalDamage = (int)(damage * .5f);

            _nearest.OnBeenPounced();

            PounceAttack();

            _nearest.LS.takeDamage(finalDamage);

            RpgUtils.SpawnDamageLabelTMPro(_nearest.gameObject, PrefabManager.DamageLabel, finalDamage, isCritical);
            GlobalAudioManager.PlaySound("sweep");
        }

        private void OnAttack2()
        {
            // The heavy attack deals one and a half times the damage and costs no energy in
            // CheckFixedUpdate.
            OnAttack(1.5f);
        }

        private void OnStepDown()
        {
            GlobalAudioManager.PlaySound("step");
        }

        private void OnSwim()
        {
            GlobalAudioManager.PlaySound("swim");
        }

        public void PetsIdle()
        {
            foreach (var pet in _pets)
            {
                pet.Idle();
            }
        }

        public void PetsEndEat()
        {
            foreach (var pet in _pets)
            {
                pet.EndEating();
            }
        }

        public void EnablePets(bool state)
        {
            foreach (var pet in _pets)
            {
                pet.enabled = state;
            }
        }

        public void FindPets()
        {
            // Only pets enabled at call time are kept; call it again when pets appear or are
            // enabled.
            var peds = FindObjectsOfType<PetAi>();
            // The list is rebuilt from the enabled pets found in the scene, so destroyed pets drop out.
            _pets.Clear();

            for (int i = 0; i < peds.Length; i++)
            {
                if (peds[i].enabled)
                {
                    _pets.Add(peds[i]);
                }
            }
        }

        private void EatPets()
        {
            foreach (var pet in _pets)
            {
                pet.Eat();
            }
        }

        private void PetAttack(MobAi target)
        {
            foreach (var pet in _pets)
            {
                pet.AttackEnemy(target);
            }
        }

        private void OnLvlUp(int lvl)
        {
            LS.RestoreHealth();
            // Adding the maximum refills energy, because AddMana clamps the result.
            AddMana(MaxMana());
            SpawnLevelUpPrefab();
            UpdatePlayerLvl(lvl);
            GlobalAudioManager.PlaySound("holy_sound");
        }

        private void UpdatePlayerXp()
        {
            if (TotalProgressBarUIController.Instance != null)
            {
                TotalProgressBarUIController.Instance.SetPlayerXp(RPGSYS.CurrentXp, RPGSYS.MaxXp, false);
            }
            else
            {
                Debug.Log("No TotalProgressBarUIController Instance is found");
            }
        }

        private void UpdatePlayerLvl(int lvl)
        {
            if (PlayerBarUIController.Instance != null)
            {
                PlayerBarUIController.Instance.SetPlayerLevel(lvl);
            }
            else
            {
                Debug.Log("NULLLLLL");
            }
        }

        private void OnPlayerDied()
        {
            // Calling GrabTheVictim while grabbing toggles the grab off, so the victim is released
            // after the usual delay.
            if (IsGrabbing)
            {
                GrabTheVictim();
                if (EatUIController.Instance != null)
                {
                    EatUIController.Instance.Close();
                }
            }

            MakeClosedTargetPeaceful();

            GeneralActions.Instance.SetJoystick(false);

            // Clearing the target stops later attack callbacks from hitting anything.
            _nearest = null;

            if (EnemyHealthUIController.Instance != null)
            {
                EnemyHealthUIController.Instance.Close();
            }

            GlobalAudioManager.PlaySound("hero_die");

            StartCoroutine(ShowGameOverScreen());
            Collider[] colliders = GetComponents<Collider>();
            // Disabling the colliders stops the dead player from being hit or blocking anything.
            foreach (Collider col in colliders)
            {
                col.enabled = false;
            }

            AnalyticsController.PlayerDied();

            // Receives the flag before ShowGameOverScreen flips it, since the coroutine flips it
            // only after its wait.
            GeneralActions.Instance.ShowAdsAfterDied(_askForVideoAds);
        }

        private void UpdateHealthData()
        {
            if (PlayerBarUIController.Instance != null)
            {
                PlayerBarUIController.Instance.SetPlayerHealth(LS.CurrentHealth, LS.MaxHealth);
            }
            else
            {
                Debug.Log("NULLLLL");
            }

            float perc = LS.getHealthLevel();

            // The blood overlay appears at 40% health or below. Its alpha rises linearly from 0.2
            // at 40% to 0.9 at 0%; for example, 20% health gives 0.7 × 0.5 + 0.2 = 0.55.
            if (perc > 0.4f)
            {
                if (BloodHudUIController.Instance != null)
                {
                    BloodHudUIController.Instance.Close();
                }
            }
            else
            {
                if (BloodHudUIController.Instance != null)
                {
                    BloodHudUIController.Instance.Open();

                    float alpha = 0.7f * (1f - perc / 0.4f) + 0.2f;
                    BloodHudUIController.Instance.SetBloodMaxAlpha(alpha);
                }
            }
        }

        private void UpdateManaData()
        {
            if (PlayerBarUIController.Instance != null)
            {
                PlayerBarUIController.Instance.SetPlayerMana(CurrentMana(), MaxMana());
            }
        }

        private void CheckUpdate()
        {
            if (_paused)
            {
                return;
            }

            _wasRunning = RPGSYS.IsRunning;

            // The else branch clamps the timer to exactly 0, so this equality is reached once the
            // delay runs out.
            if (_restoreTimer == 0f)
            {
                if (!LS.FullHealth())
                {
                    // Example: at a restore speed of 3 per second and a 0.02-second frame, 0.06 is
                    // added per frame, and one point is applied each time the sum reaches 1, with
                    // the remainder kept.
                    _hpAccum += Time.deltaTime * PlayerConfig.HealthRestoreSpeed;
                    int hpadd = (int)_hpAccum;
                    LS.incHealth(hpadd);
                    _hpAccum -= hpadd;
                }

                if (_mana < MaxMana())
                {
                    _manaAccum += Time.deltaTime * PlayerConfig.EnergyRestoreSpeed;
                    int manaAdd = (int)_manaAccum;
                    AddMana(manaAdd);
                    _manaAccum -= manaAdd;
                }
            }
            else
            {
                _restoreTimer -= Time.deltaTime;
                if (_restoreTimer < 0f)
                {
                    _restoreTimer = 0f;
                }
            }

            // The energy drain follows the running animation, not the toggle, and stops during
            // attacks.
            if (IsRunningAnimationPlaying && !_isAtHome && !BEHAVIOR.IsAttacking)
            {
                if (_mana == 0)
                {
                    // At zero energy, running is switched off. The "No energy!" label can reappear
                    // only after ResetLabelDelay re-enables it 3 seconds later.
                    GeneralActions.Instance.ToggleRunningState();
                    if (_canSpawnNoManaLabel)
                    {
                        RewardLabelsSystem.SpawnLabel(gameObject, Color.blue, "No energy!");
                        _canSpawnNoManaLabel = false;
                        StartCoroutine(ResetLabelDelay());
                    }
                }
                else
                {
                    _manaAccumRunning += Time.deltaTime * PlayerConfig.RunDecreaseEnergySpeed;
                    int manaAdd = (int)_manaAccumRunning;
                    ReduceMana(manaAdd);
                    _manaAccumRunning -= manaAdd;
                }
            }
        }

        private void CheckFixedUpdate()
        {
            if (_paused || !_isAlive)
            {
                return;
            }

            if (!_isAtHome)
            {
                // The search radius equals the hit reach, so the enemy panel shows only mobs that
                // are in melee range.
                _nearest = GetNearestObject(STATS.hitDistance);

                if (_nearest != null)
                {
                    if (!_nearest.LS.isDead() && !LS.isDead())
                    {
                        if (EnemyHealthUIController.Instance != null && _nearest.IsShowHealth)
                        {
                            EnemyHealthUIController.Instance.Open();
                            EnemyHealthUIController.Instance.SetHealth(_nearest.LS.getHealthLevel());
                            EnemyHealthUIController.Instance.SetIcon(_nearest.MapMarker.markerSprite);
                        }
                    }
                    else
                    {
                        if (EnemyHealthUIController.Instance != null)
                        {
                            EnemyHealthUIController.Instance.Close();
                        }
                    }
                }
                else
                {
                    if (EnemyHealthUIController.Instance != null)
                    {
                        EnemyHealthUIController.Instance.Close();
                    }
                }
            }

            // This runs once: after BEHAVIOR.Die, _isAlive is false, and the early return skips
            // later steps until Ressurect.
            if (LS.isDead())
            {
                if (PlayerInputController.Instance != null)
                {
                    PlayerInputController.Instance.Current = new PlayerInput();
                }
                BEHAVIOR.Die();
                _isAlive = false;
            }

            float horizontalAxis = GetHorizontalAxis();
            float verticalAxis = GetVerticalAxis();

            _isMoving = (Mathf.Abs(horizontalAxis) > 0.1f || Mathf.Abs(verticalAxis) > 0.1f);

            // Moving while running outside home keeps resetting the restore timer, so there is no
            // regeneration while sprinting.
            if (!_isAtHome && RPGSYS.IsRunning)
            {
                if (_isMoving)
                {
                    ResetRestoreTimer();
                }
            }

            // The light attack needs at least ManaDecreasePerHit energy and is refused while
            // another attack animation is playing.
            if ((_attackBtnPressed) && !BEHAVIOR.IsAttacking &&
                _mana >= PlayerConfig.ManaDecreasePerHit )
            {
                CheckLookAt();
                BEHAVIOR.Attack();

                ReduceMana(PlayerConfig.ManaDecreasePerHit);

                _miss = false;
                _isRunningAnimationPlaying = false;
            }

            if (_attack2 && !BEHAVIOR.IsAttacking )
            {
                CheckLookAt();
                BEHAVIOR.Attack2();

                _miss = false;
                _isRunningAnimationPlaying = false;
            }

            // This branch shares the label cooldown with the running drain, so the two cannot both
            // stack warnings.
            if (_canSpawnNoManaLabel && _attackBtnPressed && !BEHAVIOR.IsAttacking &&
                _mana < PlayerConfig.ManaDecreasePerHit )
            {
                RewardLabelsSystem.SpawnLabel(gameObject, Color.blue, "No energy!");
                _canSpawnNoManaLabel = false;
                StartCoroutine(ResetLabelDelay());
            }

            if (_jump)
            {
                BEHAVIOR.Jump();
            }

            if (_layDown)
            {
                BEHAVIOR.LayDown();
            }

            if (_eat)
            {
                BEHAVIOR.Eat();
            }

            if (_grab)
            {
                BEHAVIOR.Grab();
            }

            if (_roar)
            {
                BEHAVIOR.Roar();
            }

            if (_sleep)
            {
                BEHAVIOR.Sleep();
            }

            // Flags are cleared whether or not they were acted on, so a press that arrives during
            // an attack is dropped rather than queued.
            _attackBtnPressed = false;
            _attack2 = false;
            _layDown = false;
            _eat = false;
            _roar = false;
            _sleep = false;
            _jump = false;
        }


    }
}
