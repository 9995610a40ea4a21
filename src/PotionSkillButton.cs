/*
 * A timed button that spends one potion of the selected type from RpgData and only then fires its
 * action. When the stock is zero, or the button is not interactable, a click changes nothing.
 */
using UnityEngine;
using Velnotia.RPG;

public class PotionSkillButton : TimedButton {
    public PotionType potionType = PotionType.POTION_HEALTH;

    public override void OnBtnClick()
    {
        // The interactable check stops a click from using up a potion while the button is not
        // interactable.
        if (!Btn.interactable)
            return;

        switch (potionType)
        {
            case PotionType.POTION_MANA:
                if (RpgData.ManaPotionAmount > 0)
                {
                    RpgData.ManaPotionAmount--;
                    Invoke();
                }
                break;
            case PotionType.POTION_HEALTH:
                if (RpgData.HealthPotionAmount > 0)
                {
                    RpgData.HealthPotionAmount--;
                    Invoke();
                }
                break;
        }
    }

    public enum PotionType
    {
        POTION_MANA,
        POTION_HEALTH
    }
}
