/*
 * Keeps each cub's stats in memory and persists them in PlayerPrefs, under per-cub keys formed by
 * appending the id to a fixed prefix. The static constructor reads the id list, loads each listed
 * cub into cubData, then creates a saver object that survives scene loads, so calling Init is
 * enough to set all of that up. New ids come from a counter stored in PlayerPrefs. The id list is
 * stored as a string in which each id ends with a semicolon. RemoveCub changes only that list: the
 * record stays in cubData and the per-cub keys stay stored.
 */
using Velnotia;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CubDatabase {

	/// <summary>
	/// Keyed by cub id. Filled at load and by AddCub, and never pruned by RemoveCub.
	/// </summary>
	public static Dictionary<int, CubData> cubData = new Dictionary<int, CubData> ();

	/// <summary>
	/// Kept in the same order as the stored id string. Save and SaveIds walk this list.
	/// </summary>
	public static List<int> cubIds;

    private static readonly string CubCounterKey = "velnotia_cub_counter";


    /// <summary>
    /// The next id to hand out. PlayerPrefs.GetInt returns 0 for a missing key, so the first cub
    /// gets id 0.
    /// </summary>
    public static int CubCounter
    {
        get { return PlayerPrefs.GetInt(CubCounterKey); }
        set { PlayerPrefs.SetInt(CubCounterKey, value); }
    }

    static CubDatabase () {
		cubIds = GetCubIds ();
		LoadCubs ();
		CreateDbSaver ();
	}

	private static void CreateDbSaver () {
		GameObject saver = new GameObject ();
		saver.AddComponent<CubDbSaver> ();
		saver.name = "CubDbSaver";
		Velnotia.SimEngine.Utils.DontDestroyOnLoad (saver);
	}

	private static void LoadCubs() {
		for (int i = 0; i < cubIds.Count; i++) {
			int cubId = cubIds [i];
			// Dictionary.Add throws if the same id appears twice in the stored list.
			cubData.Add (cubId, GetCubDataInternal (cubId));
		}
	}

	private static List<int> GetCubIds () {
		List<int> ans = new List<int> ();
		string cuBIdsString = PlayerPrefs.GetString ("velnotia_cub_ids");
		// Every id is written with a trailing ';', so Split leaves an empty last element, and the
		// loop stops one short to skip it. Example: "0;2;" splits into "0", "2", "" and yields [0,
		// 2]. An empty string yields no ids.
		string[] ids = cuBIdsString.Split (';');
		for (int i = 0; i < ids.Length - 1; i++) {
			int intId = System.Convert.ToInt32 (ids [i]);
			ans.Add (intId);
		}
		return ans;
	}

	public static CubData AddCub (string name, bool isBoy) {
        // The stored counter is incremented before the id is used, so ids are not handed out again
        // even after a release.
        int id = CubCounter;

        CubCounter++;

        // Appends to the stored string instead of rebuilding it, so the string stays in step with
        // cubIds only while both started out equal.
        AddCubId (id);
		// Builds a record from any keys already stored for this id, or from defaults (hunger and
		// joy 0.5, health 1, progress 0, all timers at now). The name and gender are then
		// overwritten.
		CubData data = GetCubDataInternal (id);

		data.cubName = name;
		data.isBoy = isBoy;
		// The new record is not written to PlayerPrefs here; it reaches storage on the next
		// SaveCub or Save.
		cubData.Add (id, data);
		return data;
	}

	/// <summary>
	/// Only the id list changes. Save will no longer write this cub, but GetCubeById still finds
	/// it.
	/// </summary>
	public static void RemoveCub(int cubId) {
		cubIds.Remove (cubId);
        SaveIds ();
    }

	private static void AddCubId (int id) {
		cubIds.Add (id);
		string idsString = PlayerPrefs.GetString ("velnotia_cub_ids");
		idsString += id.ToString () + ";";
		PlayerPrefs.SetString ("velnotia_cub_ids", idsString);
	}

	private static void SaveIds () {
		// Rebuilds the whole string in the same "id;" format that GetCubIds parses.
		string ids = string.Empty;
		for (int i = 0; i < cubIds.Count; i++) {
			ids += cubIds [i].ToString () + ";";
		}
		PlayerPrefs.SetString ("velnotia_cub_ids", ids);
	}

	private static CubData GetCubDataInternal (int cubId) {
		CubData data = new CubData ();
		data.id = cubId;
		// Used as the default for every timer key, so a cub with no stored timers starts all four
		// clocks at load time.
		string current =  System.Convert.ToString(TimelineUtils.CurrentTimeMilis());
		string strId = cubId.ToString ();

		string nameKey = "velnotia_name" + strId;
		data.cubName = PlayerPrefs.GetString (nameKey);

		string isBoyKey = "velnotia_isBoy" + strId;
		// A stored 0 means boy and 1 means girl, matching SaveCub. A missing key reads as 0, so
		// the default is boy.
		data.isBoy = PlayerPrefs.GetInt (isBoyKey) == 0;

		string hungerKey = "velnotia_hunger" + strId;
		float hunger = PlayerPrefs.GetFloat (hungerKey, 0.5f);
		data.hungerLevel = hunger;

		string hungerTimer = "velnotia_hunger_timer" + strId;
		// Timers are millisecond timestamps stored as strings, because PlayerPrefs has no setter
		// for long values.
		string hungerString = PlayerPrefs.GetString (hungerTimer, current);
		data.hungerTime = System.Convert.ToInt64 (hungerString); 

		string joyKey = "velnotia_joy" + strId;
		float joy = PlayerPrefs.GetFloat (joyKey, 0.5f);
		data.joyLevel = joy;

		string joyTimer = "velnotia_joy_timer" + strId;
		string joyString = PlayerPrefs.GetString (joyTimer, current);
		data.joyTime = System.Convert.ToInt64 (joyString); 

		string healthKey = "velnotia_health" + strId;
		float health = PlayerPrefs.GetFloat (healthKey, 1.0f);
		data.health = health;

		string healthTimer = "velnotia_health_timer" + strId;
		string healthString = PlayerPrefs.GetString (healthTimer, current);
		data.healTime = System.Convert.ToInt64 (healthString); 

		string progressKey = "velnotia_progress" + strId;
		float progress = PlayerPrefs.GetFloat (progressKey, 0.0f);
		data.progress = progress;

		string progressTimer = "velnotia_progress_timer" + strId;
		string progressString = PlayerPrefs.GetString (progressTimer, current);
		data.lastTime = System.Convert.ToInt64 (progressString); 

		return data;
	}

	/// <summary>
	/// Throws KeyNotFoundException for an id that is not in cubData.
	/// </summary>
	public static void SaveCub (int cubId) {
		SaveCub (cubData [cubId]);
	}

	public static void SaveCub (CubData data) {
		string strId = data.id.ToString ();

		string nameKey = "velnotia_name" + strId;
		PlayerPrefs.SetString (nameKey, data.cubName);

		string isBoyKey = "velnotia_isBoy" + strId;
		PlayerPrefs.SetInt (isBoyKey, data.isBoy ? 0 : 1);

		string hungerKey = "velnotia_hunger" + strId;
		// The three needs are clamped to [0,1] when saved; progress is written unclamped.
		PlayerPrefs.SetFloat (hungerKey, Mathf.Clamp01(data.hungerLevel));

		string hungerTimer = "velnotia_hunger_timer" + strId;
		PlayerPrefs.SetString (hungerTimer, System.Convert.ToString(data.hungerTime));

		string joyKey = "velnotia_joy" + strId;
		PlayerPrefs.SetFloat (joyKey, Mathf.Clamp01(data.joyLevel));

		string joyTimer = "velnotia_joy_timer" + strId;
		PlayerPrefs.SetString (joyTimer, System.Convert.ToString(data.joyTime));

		string healthKey = "velnotia_health" + strId;
		PlayerPrefs.SetFloat (healthKey, Mathf.Clamp01(data.health));

		string healthTimer = "velnotia_health_timer" + strId;
		PlayerPrefs.SetString (healthTimer, System.Convert.ToString(data.healTime));

		string progressKey = "velnotia_progress" + strId;
		PlayerPrefs.SetFloat (progressKey, data.progress);

		string progressTimer = "velnotia_progress_timer" + strId;
		PlayerPrefs.SetString (progressTimer, System.Convert.ToString(data.lastTime));
	}

	/// <summary>
	/// Writes each cub still listed in cubIds; released cubs are skipped.
	/// </summary>
	public static void Save() {
		for (int i = 0; i < cubIds.Count; i++) {
			int cubId = cubIds [i];
			SaveCub (cubId);
		}
	}

	/// <summary>
	/// Empty; calling it forces the static constructor to run if it has not run already.
	/// </summary>
	public static void Init() {}
}
