/*
 * Runs a linear chain of quests loaded from a QuestData asset, keeping the current index, each
 * quest's state and per-item counts in PlayerPrefs so progress survives restarts. Awake registers
 * the single instance, loads the data and marks the current quest active, which also shows the
 * matching entry of questsModels. Items reported through CheckInItem raise the stored count for
 * the current quest; once every listed item reaches its required number the quest is set to
 * completed. Closing a quest grants its reward, advances the index and re-enters to make the next
 * quest available, and listeners are told through the Action fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestController : MonoBehaviour {


  /// <summary>
  /// The numeric values are what SetCurrentQuestState stores in PlayerPrefs, so renumbering them
  /// changes how saved progress is read back; an unset key reads as 0, QUEST_NOT_OPENED.
  /// </summary>
  public enum QuestState {
    QUEST_NOT_OPENED = 0,
    QUEST_AVAILABLE = 1,
    QUEST_ACTIVE = 2,
    QUEST_COMPLETED = 3,
    QUEST_CLOSED = 4
  }

  /// <summary>
  /// Set in Awake; a second component that wakes while one exists destroys itself instead.
  /// </summary>
  private static QuestController _instance;
  /// <summary>
  /// Filled by Awake, so the static members reading it need an instance to have woken first.
  /// </summary>
  private static QuestData _questData;

  /// <summary>
  /// One model per quest index; ActivateQuestByIndex shows only the one whose position matches the
  /// current index.
  /// </summary>
  public GameObject [] questsModels;

  public Action OnQuestStateChanged;
  public Action OnQuestItemIncreased;
  public Action OnQuestStateActive;
  public Action OnQuestStateClosed;

  public static QuestController Instance {
    get { return _instance; }
  }

  /// <summary>
  /// Index of the current quest in QuestData.quests, persisted and defaulting to 0; it equals the
  /// quest count once the last quest has closed.
  /// </summary>
  public static int CurerntQuestIndex {
    get {
      return PlayerPrefs.GetInt("velnotia_quest_index_", 0);
    }
    private set {
      PlayerPrefs.SetInt("velnotia_quest_index_", value);
    }
  }

  public static int NumberOfQuests() {
    return _questData.quests.Count;
  }

  public static string CurrentQuestName {
    get {
      return _questData.quests[CurerntQuestIndex].questName;
    }
  }

  void Awake() {
    if (_instance != null && _instance != this) {
      Debug.LogError("Another instance of quest controller is destroyed");
      Destroy(this);
      return;
    }

    // On a failed load only a message is logged and setup continues.
    _questData = Resources.Load<QuestData>("Data/QuestData");
    if (_questData == null) {
      Debug.Log("Quest data resource is missing");
    }
    _instance = this;
    // Each start re-marks the current quest active, overwriting any saved available or completed
    // state for it.
    SetCurrentQuestState(QuestState.QUEST_ACTIVE);
  }


  public Quest CurrentQuest {
    get {
      // An index equal to the count means every quest is done, signalled by null; with 3 quests,
      // index 3 returns null.
      if (CurerntQuestIndex == _questData.quests.Count) {
        return null;
      }
      return _questData.quests[CurerntQuestIndex];
    }
  }

  public string GetQuestNameByIndex(int index) {
    string name = null;
    // Past the last quest an error is logged and null is returned.
    if (index > _questData.quests.Count - 1) {
      Debug.LogError("Index: " + index + " out of bounds. Quests count: " + _questData.quests.Count);
    }
    else {
      name = _questData.quests[index].questName;
    }
    return name;
  }

  /// <summary>
  /// Stores a state for the current quest and fires listeners; QUEST_CLOSED also rewards, advances
  /// the index and re-enters with QUEST_AVAILABLE, so a close raises OnQuestStateChanged twice
  /// unless the closed quest was the last one.
  /// </summary>
  public void SetCurrentQuestState(QuestState state) {
    // Every quest has been passed: nothing is stored, and no quest model is shown.
    if (CurrentQuest == null) {
      ActivateQuestByIndex(CurerntQuestIndex);
      return;
    }

    if (state == QuestState.QUEST_COMPLETED) {
      string endMsg = CurrentQuest.questOverMessage;
      if (!string.IsNullOrEmpty(endMsg)) {
      }
    }

    if (state == QuestState.QUEST_ACTIVE) {
      string startMsg = CurrentQuest.questActivatedMessage;
      ActivateQuestByIndex(CurerntQuestIndex);
      if (!string.IsNullOrEmpty(startMsg)) {
      }
    }
    // The key is per quest id, so states of earlier quests stay readable through GetQuestState
    // after the index moves on.
    PlayerPrefs.SetInt("velnotia_questsys_" + CurrentQuest.questId, (int)state);

    if (OnQuestStateChanged != null) {
      OnQuestStateChanged();
    }

    if (state == QuestState.QUEST_CLOSED) {
      // The reward is granted while CurrentQuest still refers to the closing quest, so this must
      // run before the index is incremented.
      GameController.Instance.RewardForQuest(CurrentQuest);
      if (OnQuestStateClosed != null) {
        OnQuestStateClosed();
      }
      QuestController.CurerntQuestIndex++;
      // Recursion stops here since AVAILABLE does not close; the next quest is saved as available,
      // or the null check returns early when the list is exhausted.
      SetCurrentQuestState(QuestState.QUEST_AVAILABLE);
    }
  }

  /// <summary>
  /// Counts are keyed by quest id and item name, so the same item counts separately for each quest.
  /// </summary>
  public void IncObjectCount(string questId, string itemName) {
    int count = PlayerPrefs.GetInt("velnotia_questsys_count_" + questId + "_" + itemName, 0);
    count++;
    PlayerPrefs.SetInt("velnotia_questsys_count_" + questId + "_" + itemName, count);
    if (OnQuestItemIncreased != null) {
      OnQuestItemIncreased();
    }
  }

  public int GetOBjectCount(string questId, string itemName) {
    return PlayerPrefs.GetInt("velnotia_questsys_count_" + questId + "_" + itemName, 0);
  }

  /// <summary>
  /// Walks the current quest's items; needing 5 of an item with 4 stored returns false, and an
  /// empty items list returns true.
  /// </summary>
  public bool QuestCompelted(string questId) {
    foreach (QuestItems item in CurrentQuest.items) {
      int itemCount = GetOBjectCount(questId, item.itemName.name);
      if (itemCount < item.itemNumber) {
          return false;
        }
      }
    return true;
  }

  public void CheckInItem(ItemName itemName) {
    Debug.Log("Check in item: " + itemName);
    // A name not in the quest's list changes no count but still runs the completion check.
    if (GetCurrentQuestState() == QuestState.QUEST_ACTIVE ) {
      Debug.Log("Checking in item [" + itemName.name + "]. Current quest: [" + CurrentQuest.questId + "]");
      Quest quest = CurrentQuest;
      foreach (QuestItems item in quest.items) {
      if (item.itemName.name == itemName.name) {
          IncObjectCount(quest.questId, itemName.name);
          break;
        }
      }

      // Completion only moves the quest to QUEST_COMPLETED; closing, which grants the reward, is
      // not done here.
      if (QuestCompelted(quest.questId)) {
        SetCurrentQuestState(QuestState.QUEST_COMPLETED);
      }
    }
  }

  private void ActivateQuestByIndex(int index) {
    Debug.Log("Activate quests model #" + index);
    // Any index outside the array leaves every model inactive.
    for (int i = 0; i < questsModels.Length; i++) {
      questsModels[i].SetActive(i == index);
    }
  }

  public QuestState GetQuestState(string id) {
    // Ids never saved read as 0, QUEST_NOT_OPENED.
    return (QuestState)PlayerPrefs.GetInt("velnotia_questsys_" + id, 0);
  }

  public QuestState GetCurrentQuestState() {
    return GetQuestState(CurrentQuest.questId);
  }

  public List<QuestItems> GetCurrentQuestItems() {
    Debug.Log("Get current quest item");
    return CurrentQuest.items;
  }
}
