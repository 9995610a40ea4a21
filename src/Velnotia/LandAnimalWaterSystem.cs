/*
 * The enter hook makes the cached MobAi turn back, when one exists.
 */
using UnityEngine;

namespace Velnotia
{
    public class LandAnimalWaterSystem : AbstractWaterSystem
    {
        public override void OnEnterAction()
        {
            if (target != null)
            {
                target.TurnBack();
            }
        }
    }
}
