using System;
using System.Collections.Generic;
using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// Hunting quests of the scene, read from its SimQuestDb. Each quest view shows one slot (its
    /// questId); a slot holds one quest of the list until it is claimed, then the next quest
    /// follows. Slots (SimQuestController.QuestDto: quest index and state) and the counts of killed
    /// items are saved, so progress survives a restart.
    /// </summary>
    public class SimpleQuestSystem : MonoBehaviour
    {
        [Serializable]
        public class SimpleQuest
        {
            public ItemName itemNAme;
            public int killCount;
            public int xpReward;
            public int coinsReward;
        }

        const int STATE_ACTIVE = 0;
        const int STATE_COMPLETED = 1;

        public static SimpleQuestSystem Instance;

        public Action<int> onQuestUpdated;
        public Action<int> onQuestCompleted;

        /// <summary>
        /// Found in the scene when not set.
        /// </summary>
        public SimQuestDb questDb;

        List<SimpleQuest> _quests;
        readonly List<SimQuestController.QuestDto> _slots = new List<SimQuestController.QuestDto>();

        void Awake()
        {
            Instance = this;
        }

        List<SimpleQuest> Quests
        {
            get
            {
                if (_quests == null)
                {
                    Load();
                }
                return _quests;
            }
        }

        /// <summary>
        /// Reads the quests on first use and the saved slots; the first slot always exists, so
        /// kills count before any view has asked for its quest.
        /// </summary>
        void Load()
        {
            if (questDb == null)
            {
                questDb = FindObjectOfType<SimQuestDb>();
            }

            _quests = new List<SimpleQuest>();
            foreach (SimQuestItem item in questDb.SceneQuests)
            {
                _quests.Add(new SimpleQuest
                {
                    itemNAme = new ItemName { name = item.ItemName },
                    killCount = int.Parse(item.ItemCount),
                    xpReward = item.RewardXp,
                    coinsReward = item.RewardCoins
                });
            }

            SimQuestController.QuestDto saved = LocalStorage.GetObject<SimQuestController.QuestDto>(SlotKey(0));
            while (saved != null)
            {
                saved.Id %= _quests.Count;
                _slots.Add(saved);
                saved = LocalStorage.GetObject<SimQuestController.QuestDto>(SlotKey(_slots.Count));
            }

            GetSlot(0);
        }

        static string SlotKey(int slot)
        {
            return "velnotia_simquest_slot_" + slot;
        }

        static string ItemKey(string itemName)
        {
            return "velnotia_simquest_item_" + itemName;
        }

        /// <summary>
        /// A new slot starts with the quest of its own number.
        /// </summary>
        SimQuestController.QuestDto GetSlot(int slot)
        {
            List<SimpleQuest> quests = Quests;
            while (_slots.Count <= slot)
            {
                var dto = new SimQuestController.QuestDto { Id = _slots.Count % quests.Count, State = STATE_ACTIVE };
                _slots.Add(dto);
                LocalStorage.SetObject(SlotKey(_slots.Count - 1), dto);
            }
            return _slots[slot];
        }

        public SimpleQuest GetQuestById(int questId)
        {
            return Quests[GetSlot(questId).Id];
        }

        public int GetItemCount(string itemName)
        {
            return LocalStorage.GetInt(ItemKey(itemName), 0);
        }

        /// <summary>
        /// Counts the item only while an unfinished quest asks for it.
        /// </summary>
        public void RegisterItem(ItemName itemName)
        {
            List<SimpleQuest> quests = Quests;
            bool needed = false;
            foreach (SimQuestController.QuestDto dto in _slots)
            {
                if (dto.State == STATE_ACTIVE && quests[dto.Id].itemNAme.name == itemName.name)
                {
                    needed = true;
                }
            }

            if (!needed)
            {
                return;
            }

            LocalStorage.SetInt(ItemKey(itemName.name), GetItemCount(itemName.name) + 1);

            for (int slot = 0; slot < _slots.Count; slot++)
            {
                if (quests[_slots[slot].Id].itemNAme.name == itemName.name)
                {
                    CheckCompleted(slot);
                    if (onQuestUpdated != null)
                    {
                        onQuestUpdated(slot);
                    }
                }
            }
        }

        void CheckCompleted(int slot)
        {
            SimQuestController.QuestDto dto = _slots[slot];
            SimpleQuest quest = Quests[dto.Id];
            if (dto.State == STATE_ACTIVE && GetItemCount(quest.itemNAme.name) >= quest.killCount)
            {
                dto.State = STATE_COMPLETED;
                LocalStorage.SetObject(SlotKey(slot), dto);
                if (onQuestCompleted != null)
                {
                    onQuestCompleted(slot);
                }
            }
        }

        /// <summary>
        /// Pays a completed quest once: its kills are used up and the slot moves on to the next
        /// quest of the list (after the last one the list starts again).
        /// </summary>
        public void ClaimQuest(int questId)
        {
            SimQuestController.QuestDto dto = GetSlot(questId);
            SimpleQuest quest = Quests[dto.Id];
            int count = GetItemCount(quest.itemNAme.name);
            if (count < quest.killCount)
            {
                return;
            }

            LocalStorage.SetInt(ItemKey(quest.itemNAme.name), count - quest.killCount);

            RpgPlayerController.Instance.RPGSYS.IncXp(quest.xpReward);
            RpgData.AddCoins(quest.coinsReward);

            int last = 0;
            foreach (SimQuestController.QuestDto slot in _slots)
            {
                last = Mathf.Max(last, slot.Id);
            }
            dto.Id = (last + 1) % Quests.Count;
            dto.State = STATE_ACTIVE;
            LocalStorage.SetObject(SlotKey(questId), dto);

            CheckCompleted(questId);
            if (onQuestUpdated != null)
            {
                onQuestUpdated(questId);
            }
        }
    }
}
