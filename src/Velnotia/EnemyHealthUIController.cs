/*
 * Shows an enemy's health bar and icon. Callers pass a progress value to SetHealth and a sprite to
 * SetIcon. Open and Close only toggle Root, with no sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
    public class EnemyHealthUIController : AbstractUIConroller
    {
        public static EnemyHealthUIController Instance;
        public ProgressBar enemyHpBar;
        public Image EnemyIconImage;

        private void Awake()
        {
            Instance = this;
        }

        public void SetHealth(float progress)
        {
            // The value goes to ProgressBar.SetProgress unchanged.
            enemyHpBar.SetProgress(progress);
        }

        public void SetIcon(Sprite enemyIconSprite)
        {
            EnemyIconImage.sprite = enemyIconSprite;
        }

        public override void Open()
        {
            SetInfoWindow(true);
        }

        public override void Close()
        {
            SetInfoWindow(false);
        }
    }
}
