/*
 * Copies remote stats into the Stats component on the same GameObject, matched by name. On enable
 * it reads from GoogleSheetDataLoader.I when that exists and listens to OnStatsUpdated. Once a
 * matching record has been applied, later enables skip the read, but pushed updates still apply.
 */
using Velnotia.SimEngine;
using UnityEngine;

[RequireComponent(typeof(Stats))]
public class StatUpdater : MonoBehaviour
{
    private Stats _stats;
    private bool _isUpdated;

    private void Awake()
    {
        _stats = GetComponent<Stats>();
    }

    private void TryUpdateStats()
    {
        if (_isUpdated)
            return;

        if (GoogleSheetDataLoader.I != null)
        {
            var stats = GoogleSheetDataLoader.I.GetStats(_stats.name);
            if (stats != null)
            {
                UpdateStatsFromRemote(stats);
            }
        }
    }

    private void OnEnable()
    {
        TryUpdateStats();
        GoogleSheetDataLoader.OnStatsUpdated += UpdateStatsFromRemote;
    }

    private void OnDisable()
    {
        // The event is static, so without this it would keep calling this component after it is
        // disabled.
        GoogleSheetDataLoader.OnStatsUpdated -= UpdateStatsFromRemote;
    }

    private void UpdateStatsFromRemote(GoogleSheetDataLoader.AnimalStats stats)
    {
        // Events may carry stats for any animal; only a record whose name equals this Stats name
        // is applied.
        if (stats.name == _stats.name)
        {
            _stats.attack = stats.attack;
            _stats.maxHealth = stats.health;
            _stats.hitDistance = stats.hitDistance;
            _stats.hitAngle = stats.hitAngle;
            _stats.senseDistance = stats.senseDistance;
            _stats.rewardXp = stats.rewardXp;
            _stats.rewardMana = stats.rewardMana;
            _stats.rewardHealth = stats.rewardHealth;
            _isUpdated = true;
        }
    }
}
