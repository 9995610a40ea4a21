using System;
using System.Collections.Generic;
using UnityEngine;
using Velnotia;

/// <summary>
/// Game-level cub actions and time-based stat decay over CubDatabase.
/// </summary>
public class CubSystem {

	public static Action<CubData> OnCubAdded;
	public static Action OnCubReleased;
	public static int CurrentCubId = 0;

	public static Action<CubData, TimerType> OnCubStatUpdate;

	/// <summary>
	/// Touching CubDatabase forces its static load before stats are brought up to date.
	/// </summary>
	static CubSystem() {
		CubDatabase.Init ();
        RecalculateStats ();
    }

	public static void Init() {}

	/// <summary>
	/// Throws KeyNotFoundException for an id not in the cache.
	/// </summary>
	public static CubData GetCubeById(int id) {
		return CubDatabase.cubData [id];
	}

	public static int[] GetCubIds() {
		return CubDatabase.cubIds.ToArray ();
	}

    public static void AddCub(string cubName, bool isBoy) {
		CubData data = CubDatabase.AddCub (cubName, isBoy);
		if (OnCubAdded != null) {
			OnCubAdded (data);
		}
    }
    
	/// <summary>
	/// Does not clear CurrentCubId; callers handle selection after release.
	/// </summary>
	public static void ReleaseCub(int memberId) {
		CubDatabase.RemoveCub (memberId);
        RpgData.TotalCubsReleased++;
		if (OnCubReleased != null) {
			OnCubReleased ();
		}
	}

	public static void ReleaseCurrentCub () {
		CubDatabase.RemoveCub (CurrentCubId);
        RpgData.TotalCubsReleased++;
		if (OnCubReleased != null) {
			OnCubReleased ();
		}
	}

	/// <summary>
	/// Each action lowers or raises its stat, then pushes the stat's timer into the future. Before
	/// the timer passes the stat is frozen; UpdateTimers decays it only after that time.
	/// </summary>
	public static void FeedCub (int cubId) {
		long now = TimelineUtils.CurrentTimeMilis ();
		CubData data = GetCubeById (cubId);
		data.hungerLevel = Mathf.Clamp01 (data.hungerLevel - CubConfig.FeedAmount);
		long maxDelta = (long)(CubConfig.MaxHungerTimeMilis * CubConfig.FeedAmount);
		if (data.hungerTime > now) {
			// Leftover grace plus a new portion, capped at the maximum. Example: 3 min left plus 4
			// min gives 7 min; 10 min left plus 4 min is capped to 12 min.
			long delta = (data.hungerTime - now) + maxDelta;
			if (delta > CubConfig.MaxHungerTimeMilis) {
				delta = CubConfig.MaxHungerTimeMilis;
			}
			data.hungerTime = now + delta;
		} else {
			data.hungerTime = now + maxDelta;
		}
		CubDatabase.SaveCub (data);
		CubStatsUpdateCallback (data, TimerType.TIMER_HUNGER);
    }

	public static void PlayWithCub (int cubId) {
		long now = TimelineUtils.CurrentTimeMilis ();
		CubData data = GetCubeById (cubId);
		data.joyLevel = Mathf.Clamp01(data.joyLevel + CubConfig.JoyAmount);
		long maxDelta = (long)(CubConfig.MaxJoyTimeMilis * CubConfig.JoyAmount);
		if (data.joyTime > now) {
			long delta = (data.joyTime - now) + maxDelta;
			if (delta > CubConfig.MaxJoyTimeMilis) {
				delta = CubConfig.MaxJoyTimeMilis;
			}
			data.joyTime = now + delta;
		} else {
			data.joyTime = now + maxDelta;
		}
		CubDatabase.SaveCub (data);
		CubStatsUpdateCallback (data, TimerType.TIMER_JOY);
    }

	public static void HealeeCub (int cubId) {
		long now = TimelineUtils.CurrentTimeMilis ();
		CubData data = GetCubeById (cubId);
		data.health = Mathf.Clamp01 (data.health + CubConfig.HealAmount);
		long maxDelta = (long)(CubConfig.MaxHealTimeMilis * CubConfig.HealAmount);
		if (data.healTime > now) {
			long delta = (data.healTime - now) + maxDelta;
			if (delta > CubConfig.MaxHealTimeMilis) {
				delta = CubConfig.MaxHealTimeMilis;
			}
			data.healTime = now + delta;
		} else {
			data.healTime = now + maxDelta;
		}
		CubDatabase.SaveCub (data);
		CubStatsUpdateCallback (data, TimerType.TIMER_HEALTH);
    }

    public static void HealCub(int cubId) {
        HealeeCub(cubId);
    }

    public static void FeedCurrentCub() {
		FeedCub (CurrentCubId);
	}

	public static void PlayWithCurrentCub () {
		PlayWithCub (CurrentCubId);
	}

	public static void HealCurrentCub () {
		HealCub (CurrentCubId);
	}

	public static void MakeCubSick (int cubId) {
		CubData data = GetCubeById (cubId);
		data.health = 0.0f;
		CubDatabase.SaveCub (data);
		CubStatsUpdateCallback (data, TimerType.TIMER_HEALTH);
	}

	public static void RecalculateStats () {
		UpdateTimers ();
	}

	/// <summary>
	/// Decays every cached cub from its last timer to now, then adds growth from how the stats
	/// moved over that span.
	/// </summary>
	public static void UpdateTimers () {
		long now = TimelineUtils.CurrentTimeMilis ();
		foreach (KeyValuePair<int, CubData> item in CubDatabase.cubData) {
            int currentId = item.Key;
            CubData altData = item.Value;
            // Snapshot of pre-update values; the growth timelines need both old and new levels.
            CubData data = altData.ShallowCopy();
			if (now > altData.hungerTime) {
				float deltaInSec = (float)(now - altData.hungerTime) / 1000.0f;
				float deltaStat = deltaInSec * CubConfig.HungerSpeedPerSecond;
				altData.hungerLevel = Mathf.Clamp01 (altData.hungerLevel + deltaStat);
				altData.hungerTime = now;
				CubStatsUpdateCallback (altData, TimerType.TIMER_HUNGER);
			}

			if (now > altData.joyTime) {
				float deltaInSec = (float)(now - altData.joyTime) / 1000.0f;
				float deltaStat = deltaInSec * CubConfig.JoySpeedPerSecond;
				altData.joyLevel = Mathf.Clamp01 (altData.joyLevel - deltaStat);
				altData.joyTime = now;
				CubStatsUpdateCallback (altData, TimerType.TIMER_JOY);
			}

			if (now > altData.healTime) {
				float deltaInSec = (float)(now - altData.healTime) / 1000.0f;
				float deltaStat = deltaInSec * CubConfig.HealthSpeedPerSecond;
				altData.health = Mathf.Clamp01 (altData.health - deltaStat);
				altData.healTime = now;
				CubStatsUpdateCallback (altData, TimerType.TIMER_HEALTH);
			}

			if (altData.progress < 1f && now > altData.lastTime) {
				float progressSpeed = CubConfig.ProgressSpeedPerSecond / 1000;
				// Hunger is inverted (1 - level) so that for all three stats a higher value means
				// better care.
				Timeline hunger = TimelineUtils.CreateStatTimeline (now, altData.lastTime, data.hungerTime, 1 - data.hungerLevel, 1 - altData.hungerLevel, CubConfig.HungerSpeedPerSecond);
				Timeline joy = TimelineUtils.CreateStatTimeline (now, altData.lastTime, data.joyTime, data.joyLevel, altData.joyLevel, CubConfig.JoySpeedPerSecond);
				Timeline health = TimelineUtils.CreateStatTimeline (now, altData.lastTime, data.healTime, data.health, altData.health, CubConfig.HealthSpeedPerSecond);
				float delta = TimelineUtils.GetProgressChange (hunger, joy, health, progressSpeed);
				altData.progress += delta;
				if (altData.progress >= 1.0f) {
					altData.progress = 1.0f;
				}
				CubStatsUpdateCallback (altData, TimerType.TIMER_GENERAL);
				// lastTime moves only while growing, so once progress hits 1 it stops changing.
				altData.lastTime = now;
			}
		}
	}

	private static void CubStatsUpdateCallback (CubData data, TimerType type) {
		if (OnCubStatUpdate != null) {
			OnCubStatUpdate (data, type);
		}
	}
}
