/*
 * Scene singleton that tracks the current cub object and forwards care actions to its
 * CubController. Setting CurrentCubId looks up the object through CubesCreator and caches its
 * controller, so it must be set before any of the action methods are called. At start it collects
 * each Destination found among its children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Velnotia
{
    public class CubesManager : MonoBehaviour
    {
        public static CubesManager Instance;

        public readonly List<Destination> Destinations = new List<Destination>();

        private CubController _currentCub;
        private CubController _cubController;
        private int _currentCubId;

        public int CurrentCubId
        {
            get { return _currentCubId; }
            set
            {
                _currentCubId = value;
                FindCurrentCub(value);
            }
        }

        public CubController CurrentCub
        {
            get { return _currentCub; }
            private set
            {
                _currentCub = value;
                // Also refreshes _cubController so that it stays in step with the new current cub.
                InitComponents();
            }
        }

        public CubController CubController
        {
            get { return _cubController; }
            // The public setter can point the action methods at a controller other than
            // CurrentCub.
            set { _cubController = value; }
        }

        void Awake()
        {
            // A duplicate destroys only this component, not its GameObject, and the first instance
            // stays as Instance.
            if (Instance != null && Instance != this)
            {
                Debug.LogFormat("[{0}] : copy was deleted", name);
                Destroy(this);
                return;
            }
            Instance = this;
        }

        // Use this for initialization
        void Start()
        {
            foreach (Destination destination in GetComponentsInChildren<Destination>())
                Destinations.Add(destination);
            Debug.LogFormat("[{0}] : Found {1} destinations", name, Destinations.Count);
        }

        public Destination GetFeedDestination()
        {
            // Returns the first Feed destination, or null if there is none.
            return Destinations.Find(t => t.type == Destination.Type.Feed);
        }

        public void InteractWithCurrentCub(bool state)
        {
            // If the player is carrying the current cub, the cub is dropped at once and the grab
            // control is hidden before the interaction state changes.
            if (RpgPlayerController.Instance.GrabTheVictimGO != null && RpgPlayerController.Instance.GrabTheVictimGO.gameObject == CurrentCub.gameObject)
            {
                RpgPlayerController.Instance.DropTheVictimImmediately();
                EatUIController.Instance.CloseGrabOnly();
            }

            // The name label is hidden while interacting and shown again afterwards.
            _cubController.nameLable.SetActive(!state);
            _currentCub.InteractWithCub = state;
        }

        public void ChangeDestination()
        {
            _currentCub.ChangeDestination();
        }

        private void FindCurrentCub(int cubId)
        {
            CurrentCub = CubesCreator.Instance.GetCub(cubId).GetComponent<CubController>();
        }

        private void InitComponents()
        {
            // CurrentCub is already a CubController, so this resolves the CubController on that
            // same object.
            _cubController = _currentCub.GetComponent<CubController>();
        }

        public void Feed()
        {
            _cubController.Feed();
        }

        public void Heal()
        {
            _cubController.Heal();
        }

        public void Sleep()
        {
            _cubController.Sleep();
        }

        public void Rest()
        {
            _cubController.Rest();
        }

        public void HaveFun()
        {
            _cubController.Jump();
        }
    }
}
