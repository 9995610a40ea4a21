using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Velnotia
{
    /// <summary>
    /// One cub at home: walks between the reachable destinations of CubesManager and rests between
    /// walks, stops for the feed and play interactions, plays its animations through the integer
    /// "State" parameter, can be carried in the player's mouth, and shows the LOD model that fits
    /// its distance to the main camera.
    /// </summary>
    [RequireComponent(typeof(CubIdHolder))]
    public class CubController : IGrabbable
    {
        public enum CubesInteraction
        {
            FEED,
            PLAY
        }

        [Serializable]
        public class LodGroup
        {
            public GameObject Model;

            /// <summary>
            /// Farthest camera distance this model is shown at; the last group covers the rest.
            /// </summary>
            public float Distance;
        }

        private enum CubState
        {
            IDLE,
            WALK,
            EAT,
            SLEEP,
            REST,
            JUMP,
            CHEW,
            JOY,
            OPEN_MOUTH,
            HEAL,
            GRABBED
        }

        private const string StateParameter = "State";
        private const float ReachDistance = 0.5f;

        public Action<LodGroup> OnLodGroupChanged;

        public GameObject nameLable;
        public LodGroup[] lodGroups = new LodGroup[0];

        public float walkSpeed = 1.5f;
        public float minIdleTime = 3f;
        public float maxIdleTime = 6f;
        public float actionTime = 4f;

        private Animator _animator;
        private CubState _state;
        private Destination _destination;
        private float _waitTime;
        private float _groundY;
        private int _lodIndex = -1;
        private bool _interactWithCub;

        /// <summary>
        /// While true the cub stands still for the feed or play view.
        /// </summary>
        public bool InteractWithCub
        {
            get { return _interactWithCub; }
            set
            {
                _interactWithCub = value;
                if (value)
                {
                    _destination = null;
                    SetState(CubState.IDLE);
                }
            }
        }

        private void Awake()
        {
            _animator = GetComponentInChildren<Animator>();
            IsCanGrabInMouth = true;
        }

        private void Start()
        {
            _parent = transform.parent;
        }

        private void Update()
        {
            UpdateLod();

            if (IsGrabInMouse || _interactWithCub)
            {
                return;
            }

            if (_waitTime > 0f)
            {
                _waitTime -= Time.deltaTime;
                return;
            }

            if (_destination == null)
            {
                ChangeDestination();
                return;
            }

            WalkToDestination();
        }

        /// <summary>
        /// Picks another reachable destination at random and starts walking; with none, the cub
        /// rests and tries again later.
        /// </summary>
        public void ChangeDestination()
        {
            _waitTime = 0f;
            List<Destination> reachable = CubesManager.Instance.Destinations.FindAll(d => d.type == Destination.Type.Reachable && d != _destination);
            if (reachable.Count == 0)
            {
                _destination = null;
                Rest(Random.Range(minIdleTime, maxIdleTime), CubState.IDLE);
                return;
            }

            _destination = reachable[Random.Range(0, reachable.Count)];
            SetState(CubState.WALK);
        }

        private void WalkToDestination()
        {
            Vector3 target = _destination.transform.position;
            target.y = transform.position.y;

            if (Vector3.Distance(transform.position, target) <= ReachDistance)
            {
                _destination = null;
                Rest(Random.Range(minIdleTime, maxIdleTime), CubState.IDLE);
                return;
            }

            transform.LookAt(target);
            transform.position = Vector3.MoveTowards(transform.position, target, walkSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Feeding puts the cub on the feed destination; playing keeps it where it is. Ending either
        /// lets it walk again.
        /// </summary>
        public void PlayWithCub(bool state, CubesInteraction interaction)
        {
            if (!state)
            {
                SetState(_destination != null ? CubState.WALK : CubState.IDLE);
                return;
            }

            _destination = null;
            if (interaction == CubesInteraction.FEED)
            {
                Destination feed = CubesManager.Instance.GetFeedDestination();
                if (feed != null)
                {
                    transform.position = feed.transform.position;
                    transform.rotation = feed.transform.rotation;
                }
            }
            SetState(CubState.IDLE);
        }

        public void Feed()
        {
            Rest(actionTime, CubState.EAT);
        }

        public void Heal()
        {
            Rest(actionTime, CubState.HEAL);
        }

        public void Sleep()
        {
            Rest(actionTime, CubState.SLEEP);
        }

        public void Rest()
        {
            Rest(actionTime, CubState.REST);
        }

        public void Jump()
        {
            Rest(actionTime, CubState.JUMP);
        }

        public void Chew()
        {
            SetState(CubState.CHEW);
        }

        public void Joy()
        {
            SetState(CubState.JOY);
        }

        public void EndJoy(bool completed)
        {
            SetState(completed ? CubState.JUMP : CubState.IDLE);
        }

        public void OpenMouse()
        {
            SetState(CubState.OPEN_MOUTH);
        }

        public void Idle()
        {
            SetState(CubState.IDLE);
        }

        /// <summary>
        /// Called once the player has parented the cub to its mouth: the cub hangs by GrabPossition.
        /// </summary>
        public override void BeenGrabbed()
        {
            IsGrabInMouse = true;
            _destination = null;
            _groundY = transform.position.y;
            SetState(CubState.GRABBED);

            transform.localRotation = Quaternion.identity;
            transform.position += transform.parent.position - GrabPossition.position;
        }

        /// <summary>
        /// Put down where the player stands, upright, under its former parent; it rests, then walks.
        /// </summary>
        public override void BeenDropped()
        {
            IsGrabInMouse = false;
            transform.SetParent(_parent);

            Vector3 position = transform.position;
            position.y = _groundY;
            transform.position = position;
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);

            Rest(Random.Range(minIdleTime, maxIdleTime), CubState.IDLE);
        }

        private void Rest(float time, CubState state)
        {
            _destination = null;
            _waitTime = time;
            SetState(state);
        }

        private void SetState(CubState state)
        {
            _state = state;
            if (_animator != null)
            {
                _animator.SetInteger(StateParameter, (int)state);
            }
        }

        /// <summary>
        /// Shows the first model whose distance covers the camera's distance, hides the others and
        /// tells the listeners (the skin changer takes its renderer from the new model).
        /// </summary>
        private void UpdateLod()
        {
            Camera camera = Camera.main;
            float distance = camera != null ? Vector3.Distance(camera.transform.position, transform.position) : 0f;

            int index = lodGroups.Length - 1;
            for (int i = 0; i < lodGroups.Length; i++)
            {
                if (distance <= lodGroups[i].Distance)
                {
                    index = i;
                    break;
                }
            }

            if (index == _lodIndex)
            {
                return;
            }
            _lodIndex = index;

            for (int i = 0; i < lodGroups.Length; i++)
            {
                lodGroups[i].Model.SetActive(i == index);
            }

            // The shown model may carry its own animator; it continues in the current state.
            _animator = GetComponentInChildren<Animator>();
            SetState(_state);

            if (OnLodGroupChanged != null)
            {
                OnLodGroupChanged(lodGroups[index]);
            }
        }
    }
}
