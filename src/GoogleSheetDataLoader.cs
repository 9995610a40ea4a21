using Velnotia.SimEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleSheetDataLoader : MonoBehaviour
{
    public static GoogleSheetDataLoader I;
    /// <summary>
    /// Raised once per parsed row, in table order, and only when something has subscribed.
    /// </summary>
    public static Action<AnimalStats> OnStatsUpdated;
    
    private const string TABLE_NAME = "AnimalStats";
    [Serializable]
    public class AnimalStats
    {
        public string name;
        public int attack;
        public int health;
        public float hitDistance;
        public float hitAngle;
        public float senseDistance;
        public int rewardXp;
        public int rewardMana;
        public int rewardHealth;
    }

    private Dictionary<string, AnimalStats> _stats = new Dictionary<string, AnimalStats>();

    void Awake()
    {
        if (I != null)
        {
            Destroy(gameObject);
            return;
        }

        I = this;
        Utils.DontDestroyOnLoad(gameObject);
        CloudConnectorCore.GetTable(TABLE_NAME, true);
    }

    void OnEnable()
    {
        CloudConnectorCore.processedResponseCallback.AddListener(ParseData);
    }

    void OnDisable()
    {
        CloudConnectorCore.processedResponseCallback.RemoveListener(ParseData);
    }

    void ParseData(CloudConnectorCore.QueryType query, List<string> objTypeNames, List<string> jsonData)
    {
        if (query == CloudConnectorCore.QueryType.getTable)
        {
            // Only the first table name and the first JSON string of a response are read.
            if (string.Compare(objTypeNames[0], TABLE_NAME) == 0)
            {
                var rows = GSFUJsonHelper.JsonArray<AnimalStats>(jsonData[0]);
                foreach (var item in rows)
                {
                    // Add throws on a name already stored, so each row name must be unique,
                    // including across repeated responses.
                    _stats.Add(item.name, item);
                    OnUpdateStat(item);
                }
            }
            else
            {
                Debug.LogError($"Incorrect table: {objTypeNames[0]}");
            }
        }
        else
            Debug.LogError($"Query type: {query.ToString()}");
    }

    private void OnUpdateStat(AnimalStats stats)
    {
        if (OnStatsUpdated != null)
            OnStatsUpdated(stats);
    }

    /// <summary>
    /// Returns null for a name that is absent from the table or not loaded yet.
    /// </summary>
    public AnimalStats GetStats(string name)
    {
        AnimalStats stats = null;
        _stats.TryGetValue(name, out stats);
        return stats;
    }
}
