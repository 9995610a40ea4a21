/*
 * Announces features unlocked at certain player levels. On enable it subscribes to the RPG
 * system's level-up event at the end of the frame, and it unsubscribes on disable. Each level-up
 * waits two seconds; then, for levels 3, 4, 5 or 7, it sets the matching localized description and
 * opens the window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{ 
    public class NotificatorUIController : AbstractUIConroller
    {
        /// <summary>
        /// The unlock levels checked in OnLevel. MORE_THAN_ONE_CHILD equals
        /// FamilyBarUIController.LEVEL_TO_HAVE_MORE_CHILDREN.
        /// </summary>
        public const int JUMP_LEVEL = 3;
        public const int SWIM_LEVEL = 4;
        public const int SPECIAL_ATTACK = 5;
        public const int MORE_THAN_ONE_CHILD = 7;
        public static NotificatorUIController I;
        public I2.Loc.Localize Description;
        public Button okBtn;

        private void OnEnable()
        {
            StartCoroutine(Subscribe());
        }

        private void OnDisable()
        {
            // The removal is skipped when the event has no subscribers at all.
            if (RpgPlayerController.Instance.RPGSYS.OnLevelUp != null)
            {
                RpgPlayerController.Instance.RPGSYS.OnLevelUp -= OnLevelUp;
            }
        }

        private void Awake()
        {
            if (I != null && I != this)
            {
                Destroy(this);
                return;
            }
            I = this;
        }

        private void OnLevelUp(int level)
        {
            // Level-ups in quick succession each start their own delayed coroutine.
            StartCoroutine(OnLevel(level, 2f));
        }

        private IEnumerator OnLevel(int level, float delay)
        {
            yield return new WaitForSeconds(delay);
            // For example, reaching level 4 shows the swim description, and reaching level 6 shows
            // nothing.
            switch (level)
            {
                case JUMP_LEVEL:
                    Description.SetTerm("JumpLevelOpenDescriptionKey");
                    Open();
                    break;
                case SWIM_LEVEL:
                    Description.SetTerm("SwimLevelOpenDescriptionKey");
                    Open();
                    break;
                case SPECIAL_ATTACK:
                    Description.SetTerm("AttackLevelOpenDescriptionKey");
                    Open();
                    break;
                case MORE_THAN_ONE_CHILD:
                    Description.SetTerm("ChildrenLevelOpenDescriptionKey");
                    Open();
                    break;
            }
        }

        private IEnumerator Subscribe()
        {
            yield return new WaitForEndOfFrame();
            RpgPlayerController.Instance.RPGSYS.OnLevelUp += OnLevelUp;
        }
    }
}
