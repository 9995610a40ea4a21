using UnityEngine;
using Velnotia;

/// <summary>
/// Follows the missions RpgData and RpgSystem report and completes each badge once, paying its
/// BadgeData experience to the player and its coins. Completed badges are saved by mission name.
/// </summary>
public class BadgesController : MonoBehaviour
{
    public static BadgesController Instance;

    const int LEVEL_50 = 50;
    const int LEVEL_100 = 100;
    const int KILLS_20 = 20;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        RpgData.OnMissionStatsChanged += OnMissionStatsChanged;
        RpgData.OnKillEnemy += OnKillEnemy;
    }

    void OnDisable()
    {
        RpgData.OnMissionStatsChanged -= OnMissionStatsChanged;
        RpgData.OnKillEnemy -= OnKillEnemy;
    }

    void OnMissionStatsChanged(MissionType missionType)
    {
        switch (missionType)
        {
            case MissionType.REACHED_50:
                if (PlayerLevel() >= LEVEL_50)
                {
                    RpgData.IsAlreadyReached50Lvl = true;
                    Complete(missionType);
                }
                break;
            case MissionType.REACHED_100:
                if (PlayerLevel() >= LEVEL_100)
                {
                    RpgData.IsAlreadyReached100Lvl = true;
                    Complete(missionType);
                }
                break;
            case MissionType.RISE_CUB:
                if (RpgData.TotalCubsRised > 0)
                {
                    Complete(missionType);
                }
                break;
            case MissionType.RELEASE_CUB:
                if (RpgData.TotalCubsReleased > 0)
                {
                    Complete(missionType);
                }
                break;
            case MissionType.TUTORIAL:
                if (RpgData.Tutorial)
                {
                    Complete(missionType);
                }
                break;
            case MissionType.FIND_MATE:
                if (RpgData.FindMate)
                {
                    Complete(missionType);
                }
                break;
            // The home items report their mission when they are opened.
            case MissionType.OPEN_LAGUNA:
            case MissionType.OPEN_SKELETON:
            case MissionType.SECOND_FLOOR:
            case MissionType.OPEN_ROCK:
                Complete(missionType);
                break;
        }
    }

    void OnKillEnemy(MissionType missionType, int totalKilled)
    {
        if (missionType == MissionType.KILLED_FIRST && totalKilled >= 1)
        {
            Complete(missionType);
        }

        if (missionType == MissionType.KILLED_20 && totalKilled >= KILLS_20)
        {
            Complete(missionType);
        }
    }

    /// <summary>
    /// RpgSystem reports the milestones on every level up; they are reached by the player's level.
    /// </summary>
    static int PlayerLevel()
    {
        return RpgPlayerController.Instance != null ? RpgPlayerController.Instance.RPGSYS.CurrentLevel : 0;
    }

    static string Key(MissionType missionType)
    {
        return "velnotia_badge_completed_" + missionType;
    }

    /// <summary>
    /// Pays the reward only the first time; the experience goes to the player when one is in the
    /// scene.
    /// </summary>
    void Complete(MissionType missionType)
    {
        if (IsCompleted(missionType))
        {
            return;
        }

        LocalStorage.SetInt(Key(missionType), 1);

        BadgeData data = GetBadgetData(missionType);
        if (data == null)
        {
            return;
        }

        if (RpgPlayerController.Instance != null)
        {
            RpgPlayerController.Instance.RPGSYS.IncXp(data.experiance);
        }
        RpgData.AddCoins(data.coins);
    }

    public bool IsCompleted(MissionType missionType)
    {
        return LocalStorage.GetInt(Key(missionType), 0) == 1;
    }

    public bool IsCompletedKiled(int killedEnemies)
    {
        return RpgData.TotalKilled >= killedEnemies;
    }

    public BadgeData GetBadgetData(MissionType missionType)
    {
        return BadgeConfig.Data.Find(data => data.type == missionType);
    }
}
