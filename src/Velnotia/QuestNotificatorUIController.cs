using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
    public class QuestNotificatorUIController : MonoBehaviour
    {
        /// <summary>
        /// Keeps the first instance. A later duplicate destroys only its own component.
        /// </summary>
        public static QuestNotificatorUIController I;

        public Image OpenBtnImage;
        public Animator animator;

        private void OnEnable()
        {
            // Subscribed on enable and removed on disable, so the handler is attached at most
            // once. SimpleQuestSystem.Instance must exist by then.
            SimpleQuestSystem.Instance.onQuestCompleted += OnQuestCompleted;
        }

        private void OnDisable()
        {
            SimpleQuestSystem.Instance.onQuestCompleted -= OnQuestCompleted;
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


        public void OnShowBtnAction()
        {
            // Stops the highlight animation and restores the button's plain white look.
            animator.enabled = false;
            animator.playbackTime = 0;

            OpenBtnImage.color = Color.white;
        }

        public void ShowNotification()
        {
            // Only animates when the button's parent is active.
            if (OpenBtnImage.transform.parent.gameObject.activeSelf == true)
            {
                animator.enabled = true;
            }
        }

        private void OnQuestCompleted(int questId)
        {
            animator.enabled = true;
        }

    }
}
