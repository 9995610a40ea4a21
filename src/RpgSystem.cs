/*
 * Keeps one object's level, experience and spendable stat points, stored in PlayerPrefs under keys
 * that end with the object's ObjectId, so each object's progress is saved separately. IncXp is the
 * entry point for progress: it adds scaled experience and then calls LevelUp until the current
 * experience no longer exceeds the threshold. Each level-up grants free points, which the Inc*Pts
 * methods turn into health, mana or attack points. Listeners are told of changes through the
 * running, XP, level-up and stats callbacks.
 */
using System;
using UnityEngine;
using Velnotia;

/// <summary>
/// The ObjectId supplies _id, which every PlayerPrefs key below ends with.
/// </summary>
[RequireComponent(typeof(ObjectId))]
public class RpgSystem : MonoBehaviour
{
    /// <summary>
    /// Raised on every IsRunning assignment, even when the value does not change.
    /// </summary>
    public Action OnRunningStateChanged;

    private bool _isRunning;
    public bool IsRunning
    {
        get { return _isRunning; }
        set
        {
            _isRunning = value;
            if (OnRunningStateChanged != null)
            {
                OnRunningStateChanged();
            }
        }
    }
    public bool _isShieldActive;
    public bool IsShieldActive
    {
        get { return _isShieldActive; }
        set
        {
            _isShieldActive = value;
        }
    }

    /// <summary>
    /// Entry n holds the XP needed to leave level n+1; its length is the level cap when levels are
    /// not endless.
    /// </summary>
    public int[] xpPerLevel;
    public int ptsPerLevel = 1;

    public bool isLevelsEndless;

    private string _id;

    public Action<int> OnLevelUp;

    public Action onXpChanged;

    public Action onStatsChanged;

    public int MaxXp { get; private set; }

    public int MaxLevel { get; private set; }

    /// <summary>
    /// _id must be read before Init, because Init reads CurrentLevel, whose key is built from _id.
    /// </summary>
    private void Awake()
    {
        _id = GetComponent<ObjectId>().Id;
        Init();
    }

    private void OnStatsCahnged()
    {
        if (onStatsChanged != null)
        {
            onStatsChanged();
        }
    }

    /// <summary>
    /// Requires xpPerLevel to be assigned; call again after changing the table to recompute the cap
    /// and threshold.
    /// </summary>
    public void Init()
    {
        MaxLevel = xpPerLevel.Length;
        MaxXp = XpForCurrentLevel();
    }

    /// <summary>
    /// Example with a multiplier of 1: MaxXp 100, CurrentXp 90, IncXp(30) gives 120, so one LevelUp
    /// leaves CurrentXp at 20 and MaxXp at the next table entry.
    /// </summary>
    public void IncXp(int amount)
    {
        TotalXp += RpgData.MultyplierCoinsAndExperience*amount;
        CurrentXp += RpgData.MultyplierCoinsAndExperience*amount;

        // The comparison is strict, so XP exactly equal to MaxXp stays on the current level.
        while (CurrentXp > MaxXp)
        {
            LevelUp();
        }

        if (onXpChanged != null)
        {
            onXpChanged();
        }
    }

    /// <summary>
    /// Spends one free point, and does nothing when none are left; the mana and attack versions
    /// below follow the same pattern.
    /// </summary>
    public void IncHealthPts()
    {
        if (FreePts > 0)
        {
            HealthPts += 1;
            FreePts -= 1;
        }
    }

    public void IncManaPts()
    {
        if (FreePts > 0)
        {
            ManaPts += 1;
            FreePts -= 1;
        }
    }

    public void IncAttackPts()
    {
        if (FreePts > 0)
        {
            AttackPts += 1;
            FreePts -= 1;
        }
    }

    /// <summary>
    /// Only ever increased, while CurrentXp holds the progress within the current level.
    /// </summary>
    public int TotalXp
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_total_xpforobj_" + _id); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_total_xpforobj_" + _id, value); }
    }

    public int CurrentXp
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_xpforobj_" + _id); }
        private set
        {
            PlayerPrefs.SetInt("velnotia_rpgsys_xpforobj_" + _id, value);
            if (onXpChanged != null)
            {
                onXpChanged();
            }
        }
    }

    /// <summary>
    /// When MaxXp is 0 (an empty table) this is a float division by zero and returns infinity or
    /// NaN.
    /// </summary>
    public float GetXpPercents()
    {
        return CurrentXp/(float) MaxXp;
    }

    /// <summary>
    /// Endless levels keep rising using the last table entry; otherwise levels stop at the table
    /// length and XP is clamped to the last threshold.
    /// </summary>
    private void LevelUp()
    {
        if (CurrentXp <= MaxXp)
            return;

        if (!isLevelsEndless)
        {
            if (CurrentLevel < MaxLevel)
            {
                increaseLevel();
            }
            else
            {
                // Clamping at the cap makes CurrentXp equal MaxXp, which ends the loop in IncXp.
                CurrentXp = MaxXp;
            }
        }
        else
        {
            increaseLevel();
        }

        // Both milestone notifications are sent on every level-up while their flags are unset; the
        // level value is not compared here.
        if (RpgData.OnMissionStatsChanged != null)
        {
            if (!RpgData.IsAlreadyReached50Lvl)
            {
                RpgData.OnMissionStatsChanged(MissionType.REACHED_50);
            }
            if (!RpgData.IsAlreadyReached100Lvl)
            {
                RpgData.OnMissionStatsChanged(MissionType.REACHED_100);
            }
        }

        AnalyticsController.SetUserLevel(CurrentLevel);
    }

    /// <summary>
    /// CurrentLevel is raised first so XpForCurrentLevel reads the new level, and the old MaxXp is
    /// subtracted before it is replaced, so overflow XP carries over.
    /// </summary>
    private void increaseLevel()
    {
        CurrentLevel += 1;
        CurrentXp -= MaxXp;
        MaxXp = XpForCurrentLevel();
        FreePts += ptsPerLevel;
        if (OnLevelUp != null)
        {
            OnLevelUp(CurrentLevel);
        }
		if(PlayerBarUIController.Instance != null)
		{
			PlayerBarUIController.Instance.TurnLevelUpHighlight(true);
		}
    }

    /// <summary>
    /// With a table of {100, 250, 500}, level 1 needs 100 and level 3 or higher needs 500, the last
    /// entry.
    /// </summary>
    private int XpForCurrentLevel()
    {
        if (xpPerLevel.Length == 0) // error
            return 0;

        int res = 0;

        if (xpPerLevel.Length <= CurrentLevel)
        {
            res = xpPerLevel[xpPerLevel.Length - 1];
        }
        else
        {
            res = xpPerLevel[CurrentLevel - 1];
        }

        return res;
    }

    public int CurrentLevel
    {
        // Defaults to level 1 when nothing is saved, which keeps the CurrentLevel - 1 index in
        // range.
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_lvlforobj_" + _id, 1); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_lvlforobj_" + _id, value); }
    }

    public int HealthPts
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_healthforobj_" + _id); }
        set
        {
            PlayerPrefs.SetInt("velnotia_rpgsys_healthforobj_" + _id, value);
            OnStatsCahnged();
        }
    }

    /// <summary>
    /// A value of -1 means the value has not been loaded yet; the first read caches the stored
    /// value, and the setter keeps the cache in step.
    /// </summary>
    private int _manaPts = -1;

    public int ManaPts
    {
        get
        {
            if (_manaPts < 0)
            {
                _manaPts = PlayerPrefs.GetInt("mxMn" + _id);
            }

            return _manaPts;
        }
        set
        {
            PlayerPrefs.SetInt("mxMn" + _id, value);
            _manaPts = value;
            OnStatsCahnged();
        }
    }

    public int AttackPts
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_attackforobj_" + _id); }
        set
        {
            PlayerPrefs.SetInt("velnotia_rpgsys_attackforobj_" + _id, value);
            OnStatsCahnged();
        }
    }

    public int FreePts
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_freeptsforobj_" + _id); }
        private set
        {
            PlayerPrefs.SetInt("velnotia_rpgsys_freeptsforobj_" + _id, value);
            OnStatsCahnged();
        }
    }
}
