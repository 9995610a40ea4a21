/*
 * Makes a Destination reachable once its linked home item is unlocked. It checks at start and
 * again whenever a home item is bought. It only ever sets the type to Reachable and never sets it
 * back.
 */
using System;

namespace Velnotia
{
    using System;
    using UnityEngine;

    public class DestinationListener : MonoBehaviour
    {
        public HomeItemType place;
        private Destination _destination;

        private void OnEnable()
        {
            RpgData.OnHomeItemBought += CheckDestination;
        }

        private void OnDisable()
        {
            RpgData.OnHomeItemBought -= CheckDestination;
        }

        // Use this for initialization
        void Start()
        {
            _destination = GetComponent<Destination>();
            CheckDestination(place);
        }

        /// Проверка активности цели назначения
        private void CheckDestination(HomeItemType homeItemType)
        {
            // Purchases of other home items are ignored.
            if (place != homeItemType) return;

            if (!RpgData.IsHomeElementUnlocked(homeItemType)) return;

            _destination.type = Destination.Type.Reachable;
        }
    }
}
