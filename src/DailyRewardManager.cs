/*
 * Runs a three-day login reward cycle whose state lives in PlayerPrefs: the next day index and the
 * time of the last claim in milliseconds. Awake seeds the claim time on first launch and calls
 * CheckTimer, which picks a branch from the time since the last claim. RewardUser then shows the
 * panel, plays the day animations, grants that day's coins, advances the index 0, 1, 2 and back to
 * 0, and restamps the time.
 */
using System;
using Velnotia;
using UnityEngine;
using UnityEngine.UI;
 
public class DailyRewardManager : MonoBehaviour
{
    public GameObject root;
    public RewardItemController day1;
    public RewardItemController day2;
    public RewardItemController day3;

    int OpenedDay
    {
        get { return PlayerPrefs.GetInt("opened_day_reward", 0); }
        set { PlayerPrefs.SetInt("opened_day_reward", value); }
    }

    /// <summary>
    /// Kept as a string since PlayerPrefs stores only int, float and string; a missing key reads as
    /// 0.
    /// </summary>
    long LastCheckedTime
    {
        get
        {
            var lastTimeVal = PlayerPrefs.GetString("reward_lst_time_checked", "0");
            return Convert.ToInt64(lastTimeVal);
        }

        set
        {
            PlayerPrefs.SetString("reward_lst_time_checked", value.ToString("G"));
        }
    }

    private void Awake()
    {
        // On first launch the seeded time makes dt 0 and no day key exists yet, so day 1 is
        // granted at once.
        if(LastCheckedTime == 0)
            LastCheckedTime = TimelineUtils.CurrentTimeMilis();
        
        CheckTimer();
    }

    void CheckTimer()
    {
        var curTime = TimelineUtils.CurrentTimeMilis();
        var dt = curTime - LastCheckedTime;
        var maxTime = 2 * TimelineUtils.DAY_IN_MILLISECONS;
       
        // Within a day of the last claim, only a first start (no day saved yet) is rewarded, so
        // reopening the app that day gives nothing.
        if(dt < TimelineUtils.DAY_IN_MILLISECONS)
        {
            if(!PlayerPrefs.HasKey("opened_day_reward"))
                RewardUser();
        } 
        else if(dt >= TimelineUtils.DAY_IN_MILLISECONS && dt < maxTime) 
        {
            RewardUser();
        } 
        else if(dt > maxTime) 
        {
            OpenedDay = 0;
            RewardUser();
        }
    }

    void RewardUser()
    {
        root.SetActive(true);

        if(OpenedDay == 0)
        {
            day1.UnlockReward();           
            OpenedDay = 1;
            LastCheckedTime = TimelineUtils.CurrentTimeMilis();
            RpgData.AddCoins(day1.Reward);
            
        } 
        else if(OpenedDay == 1) 
        {
            day1.AlreadyUnlockedReward();    
            day2.UnlockReward();
            OpenedDay = 2;
            LastCheckedTime = TimelineUtils.CurrentTimeMilis();
            RpgData.AddCoins(day2.Reward);
        } 
        else if(OpenedDay == 2)
        {
            day1.AlreadyUnlockedReward();
            day2.AlreadyUnlockedReward();
            day3.UnlockReward();
            OpenedDay = 0;
            LastCheckedTime = TimelineUtils.CurrentTimeMilis();
            RpgData.AddCoins(day3.Reward);
        }
    }

}
