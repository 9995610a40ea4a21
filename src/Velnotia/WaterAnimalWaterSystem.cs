/*
 * The exit hook makes the cached MobAi turn back, when one exists.
 */
using UnityEngine;

namespace Velnotia
{
    public class WaterAnimalWaterSystem : AbstractWaterSystem
    {
        public override void OnExitAction()
        {
            if (target != null)
            {
                target.TurnBack();
            }
        }
    }
}
