using Velnotia.SimEngine;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(LiveSystem))]
[RequireComponent(typeof(QuestItem))]
public class QuestChanger : MonoBehaviour
{
    /// <summary>
    /// Static, so every QuestChanger shares it. One quest switch runs at a time across all
    /// instances.
    /// </summary>
    static bool isNewQuestProccess = false;

    void Start()
    {
        if (QuestController.Instance != null) QuestController.Instance.OnQuestStateChanged += OnChangeQuestState;
    }

    void OnChangeQuestState()
    {
        // The flag comes first: during a switch the current quest may already be past the last one.
        if (isNewQuestProccess == false && QuestController.Instance.QuestCompelted(QuestController.Instance.CurrentQuest.questId))
        {
            isNewQuestProccess = true;
            // Runs on the controller, so the switch ends even if this quest item is hidden or destroyed meanwhile.
            QuestController.Instance.StartCoroutine(WaitBeforeActivateNewQuest());
        }
    }

    void OnDestroy()
    {
        if (QuestController.Instance != null) QuestController.Instance.OnQuestStateChanged -= OnChangeQuestState;
    }

    /// <summary>
    /// Closes the current quest, waits 5 s, then reopens the current quest as active and clears the
    /// shared flag.
    /// </summary>
    IEnumerator WaitBeforeActivateNewQuest()
    {
        QuestController.Instance.SetCurrentQuestState(QuestController.QuestState.QUEST_CLOSED);
        yield return new WaitForSeconds(5);

        // Activate the new quest
        Debug.Log("Activate new quest");
        QuestController.Instance.SetCurrentQuestState(QuestController.QuestState.QUEST_ACTIVE);
        isNewQuestProccess = false;
    }
}
