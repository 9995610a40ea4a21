//CS0414
#pragma warning disable 0414
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class QuestId{
  public string id;
}

/// <summary>
/// Item matching compares the name string inside, not the wrapper instance.
/// </summary>
[Serializable]
public class ItemName {
  public string name;
}

[Serializable]
public class QuestItems {
  public ItemName itemName;
  public Sprite iconForQuests;
  /// <summary>
  /// Count of this item needed before QuestCompelted accepts the quest.
  /// </summary>
  public int itemNumber;
  public string description;
}

/// <summary>
/// Binds one item row of the UI to its image and counter text.
/// </summary>
[Serializable]
public class QuestUIItem {
  public UnityEngine.UI.Image itemsImage;
  public UnityEngine.UI.Text itemCount;
  public int NumberOfKilledMobs;
  public ItemName itemName;

  public string ItemCountText {
    get {
      return itemCount.text;
    }

    set {
       itemCount.text = value;
    }
  }

  /// <summary>
  /// Sets alpha to 0.5 on both image and text while keeping their RGB, marking the item as done;
  /// Refresh restores alpha 1.
  /// </summary>
  public void SetKilledEnough() {
      itemsImage.color = new Color(itemsImage.color.r, itemsImage.color.g, itemsImage.color.b, 0.5f);
      itemCount.color = new Color(itemCount.color.r, itemCount.color.g, itemCount.color.b, 0.5f);
  }

  public void Refresh() {
      itemsImage.color = new Color(itemsImage.color.r, itemsImage.color.g, itemsImage.color.b, 1);
      itemCount.color = new Color(itemCount.color.r, itemCount.color.g, itemCount.color.b, 1);
  }
}

[Serializable]
public class Quest {
  /// <summary>
  /// Forms the PlayerPrefs keys for state and item counts, so renaming it on an existing quest
  /// leaves saved progress under the old keys.
  /// </summary>
  public string questId;
  [HideInInspector]
  public NpcName talkTarget;
  [HideInInspector]
  public DialogName talkDialog;
  [HideInInspector]
  public QuestType type = QuestType.QUEST_COLLECT;
  [Header("Other settings")]
  [Space(10)]
  public string questName;
  public string questDescription;
  public string questActivatedMessage;
  public string questOverMessage;
  [HideInInspector]
  public NpcName npcName;
  [HideInInspector]
  public DialogName startDialog;
  [HideInInspector]
  public DialogName endDialog;
  [Header("Reward")]
  [Space(10)]
  public int Experience;
  public int Coins;
  [Header("Items to collect - if quest type is COLLECT")]
  [Space(10)]
  public List<QuestItems> items = new List<QuestItems>();
}

/// <summary>
/// The quests list order is the play order, since the controller's index walks it one step at a
/// time.
/// </summary>
[Serializable]
public class QuestData : ScriptableObject {
  public List<string> questItemNames = new List<string>();
  [HideInInspector]
  public List<string> npcNames = new List<string>();
  public List<Quest>  quests = new List<Quest> ();
}

/// <summary>
/// Reports one collected item to a kill record, to the simple quest system when present, and to
/// QuestController when it has an unfinished quest.
/// </summary>
public class QuestItem : MonoBehaviour {

  public ItemName name;

  public void RewardItem() {
    RpgData.AddKilled(name, 1);
    if (Velnotia.SimpleQuestSystem.Instance != null) {
      Velnotia.SimpleQuestSystem.Instance.RegisterItem(name);
    }
    // CurrentQuest is null once all quests are done and CheckInItem reads its id, so this check
    // guards that call.
    if (QuestController.Instance != null && QuestController.Instance.CurrentQuest != null) {
      QuestController.Instance.CheckInItem(name);
    }
  }
}
