/*
 * Displays one quest of the simple quest system, chosen by questId: its XP and coin reward, and
 * either an item counter with icon or, once enough items are held, a claim button. It subscribes
 * to the system's update event while enabled and redraws only when the updated id matches its own.
 * Claiming plays a sound, logs an analytics event and passes the id on to the system.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityLogger;

namespace Velnotia {
  public class SimleQuestView : MonoBehaviour {

    static UnityLogger.ILog Log = LogManager.GetLogger("SimleQuestView");


    public int questId;
    public GameObject claimBtn;
    public Text itemCounter;
    public Image icon;
    public Text xpLabel;
    public Text coinsLabel;

    void OnEnable() {
      // Draws once on enable because updates raised while disabled were not received;
      // SimpleQuestSystem.Instance must already exist.
      UpdateView();
      SimpleQuestSystem.Instance.onQuestUpdated += UpdateData;
    }

    void OnDisable() {
      // Unsubscribing stops the system from calling into a disabled or destroyed view.
      SimpleQuestSystem.Instance.onQuestUpdated -= UpdateData;
    }

    void UpdateData(int id) {
      if (id == questId) {
        UpdateView();
      }
    }

    public void UpdateView() {
      SimpleQuestSystem.SimpleQuest quest = SimpleQuestSystem.Instance.GetQuestById(questId);
      // The count is looked up by item name alone, not per quest.
      int itemCount = SimpleQuestSystem.Instance.GetItemCount(quest.itemNAme.name);
      xpLabel.text = quest.xpReward.ToString();
      coinsLabel.text = quest.coinsReward.ToString();
      // With killCount 10, holding 9 shows 9/10, while 10 or more hides the counter and shows the
      // claim button; every redraw in that state raises the notification and analytics event
      // again.
      if (itemCount >= quest.killCount) {
        claimBtn.SetActive(true);
        itemCounter.gameObject.SetActive(false);
        icon.gameObject.SetActive(false);
        if (QuestNotificatorUIController.I != null) {
          QuestNotificatorUIController.I.ShowNotification();
        }
        AnalyticsController.QuestDone();
      } else {
        claimBtn.SetActive(false);
        itemCounter.gameObject.SetActive(true);
        icon.gameObject.SetActive(true);
        itemCounter.text = itemCount + "/" + quest.killCount;
      }
    }

    public void Claim() {
      // Analytics and sound run even when the quest system is missing.
      AnalyticsController.Claim();
      GlobalAudioManager.PlaySound("claim");
      if (SimpleQuestSystem.Instance != null) {
        SimpleQuestSystem.Instance.ClaimQuest(questId);
      } else {
        Log.Err("Error claiming quest, quest system not found");
      }
    }


  }
}
