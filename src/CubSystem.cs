/*
 * Game-facing layer over CubDatabase that applies player actions and elapsed-time decay to cub
 * stats and announces changes through static events. Feeding, playing and healing each move one
 * stat and push that stat's timer into the future, which gives a grace period before decay
 * resumes. UpdateTimers decays any stat whose timer has passed, then advances growth progress by
 * integrating Timeline sectors built from the values before and after decay. Hunger rises toward 1
 * over time while joy and health fall. Actions save the cub immediately; UpdateTimers only changes
 * records in memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Velnotia;

public class CubSystem {

	public static Action<CubData> OnCubAdded;
	public static Action OnCubReleased;
	/// <summary>
	/// Defaults to 0, which is also the first id CubDatabase hands out.
	/// </summary>
	public static int CurrentCubId = 0;

	public static Action<CubData, TimerType> OnCubStatUpdate;

	/// <summary>
	/// Loads the database first so that RecalculateStats has records to decay.
	/// </summary>
	static CubSystem() {
		CubDatabase.Init ();
        RecalculateStats ();
    }

	public static void Init() {}

	public static CubData GetCubeById(int id) {
		// Throws KeyNotFoundException for an unknown id. Released cubs are still found, because
		// their records stay in cubData.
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
    
	public static void ReleaseCub(int memberId) {
		CubDatabase.RemoveCub (memberId);
        RpgData.TotalCubsReleased++;
		if (OnCubReleased != null) {
			OnCubReleased ();
		}
	}

	/// <summary>
	/// Same as ReleaseCub, applied to CurrentCubId; CurrentCubId itself is not changed.
	/// </summary>
	public static void ReleaseCurrentCub () {
		CubDatabase.RemoveCub (CurrentCubId);
        RpgData.TotalCubsReleased++;
		if (OnCubReleased != null) {
			OnCubReleased ();
		}
	}

	public static void FeedCub (int cubId) {
		long now = TimelineUtils.CurrentTimeMilis ();
		CubData data = GetCubeById (cubId);
		// Feeding subtracts because a hunger of 0 means full and 1 means starving.
		data.hungerLevel = Mathf.Clamp01 (data.hungerLevel - CubConfig.FeedAmount);
		// Grace per feed: 720000 ms * 0.333 ≈ 239760 ms, about 4 minutes.
		long maxDelta = (long)(CubConfig.MaxHungerTimeMilis * CubConfig.FeedAmount);
		// If a grace period is still running, the new grace is added to what is left, capped at 12
		// minutes; for example, 10 minutes left plus 4 becomes 12. Otherwise decay restarts 4
		// minutes from now.
		if (data.hungerTime > now) {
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
		// 600000 ms * 0.2 = 120000 ms, two minutes of grace per play, capped at 10 minutes in
		// total.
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
		// 420000 ms * 0.3 = 126000 ms of grace per heal, capped at 7 minutes in total.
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

    /// <summary>
    /// Public entry point that forwards to HealeeCub.
    /// </summary>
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
		// Sets health to zero without touching healTime, so any grace that remains still delays
		// further decay.
		data.health = 0.0f;
		CubDatabase.SaveCub (data);
		CubStatsUpdateCallback (data, TimerType.TIMER_HEALTH);
	}

	public static void RecalculateStats () {
		UpdateTimers ();
	}

	/// <summary>
	/// Decays each stat from its own timer up to now and then resets that timer, so a stat is
	/// charged only for the time after its grace period ends.
	/// </summary>
	public static void UpdateTimers () {
		long now = TimelineUtils.CurrentTimeMilis ();
		foreach (KeyValuePair<int, CubData> item in CubDatabase.cubData) {
            int currentId = item.Key;
            CubData cubData = item.Value;
            // Snapshot taken before decay; the progress timelines need each stat's old value and
            // old timer.
            CubData oldData = cubData.ShallowCopy();
			if (now > cubData.hungerTime) {
				// Example: a hunger timer 120 s in the past adds 120 * (1/480) = 0.25 to hunger.
				float deltaInSec = (now - cubData.hungerTime) / 1000.0f;
				float deltaStat = deltaInSec * CubConfig.HungerSpeedPerSecond;
				cubData.hungerLevel = Mathf.Clamp01 (cubData.hungerLevel + deltaStat);
				cubData.hungerTime = now;
				CubStatsUpdateCallback (cubData, TimerType.TIMER_HUNGER);
			}

			if (now > cubData.joyTime) {
				float deltaInSec = (now - cubData.joyTime) / 1000.0f;
				float deltaStat = deltaInSec * CubConfig.JoySpeedPerSecond;
				cubData.joyLevel = Mathf.Clamp01 (cubData.joyLevel - deltaStat);
				cubData.joyTime = now;
				CubStatsUpdateCallback (cubData, TimerType.TIMER_JOY);
			}

			if (now > cubData.healTime) {
				float deltaInSec = (now - cubData.healTime) / 1000.0f;
				float deltaStat = deltaInSec * CubConfig.HealthSpeedPerSecond;
				cubData.health = Mathf.Clamp01 (cubData.health - deltaStat);
				cubData.healTime = now;
				CubStatsUpdateCallback (cubData, TimerType.TIMER_HEALTH);
			}

			// Progress stops changing once it reaches 1, and it needs time to have passed since
			// lastTime.
			if (cubData.progress < 1f && now > cubData.lastTime) {
				// Converts the per-second growth rate to per millisecond, to match the millisecond
				// sector lengths.
				float progressSpeed = CubConfig.ProgressSpeedPerSecond / 1000;
				// Hunger is inverted so that, as with joy and health, a higher value means a
				// better state and gives faster growth.
				Timeline hunger = TimelineUtils.CreateStatTimeline (now, cubData.lastTime, oldData.hungerTime, 1 - oldData.hungerLevel, 1 - cubData.hungerLevel, CubConfig.HungerSpeedPerSecond);
				Timeline joy = TimelineUtils.CreateStatTimeline (now, cubData.lastTime, oldData.joyTime, oldData.joyLevel, cubData.joyLevel, CubConfig.JoySpeedPerSecond);
				Timeline health = TimelineUtils.CreateStatTimeline (now, cubData.lastTime, oldData.healTime, oldData.health, cubData.health, CubConfig.HealthSpeedPerSecond);
				float delta = TimelineUtils.GetProgressChange (hunger, joy, health, progressSpeed);
				cubData.progress += delta;
				if (cubData.progress >= 1.0f) {
					cubData.progress = 1.0f;
				}
				// Listeners see the new progress while lastTime still holds the previous
				// timestamp.
				CubStatsUpdateCallback (cubData, TimerType.TIMER_GENERAL);
				cubData.lastTime = now;
			}
		}
	}

	/// <summary>
	/// Does nothing when no listener is attached.
	/// </summary>
	private static void CubStatsUpdateCallback (CubData data, TimerType type) {
		if (OnCubStatUpdate != null) {
			OnCubStatUpdate (data, type);
		}
	}
}
