/*
 * Base for water reactions. It finds the MobAi on this object or its parents on Start and offers
 * empty enter and exit hooks to override.
 */
using UnityEngine;

namespace Velnotia
{
    public class AbstractWaterSystem : MonoBehaviour
    {
        protected MobAi target;

        private void Start()
        {
            target = GetComponentInParent<MobAi>();
        }

        public virtual void OnEnterAction()
        {
        }

        public virtual void OnExitAction()
        {
        }
    }

}
