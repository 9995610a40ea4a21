using System;
using UnityEngine;
using Velnotia;

/// <summary>
/// The outing's flow: pause and resume (OnPaused/OnResumed freeze and free the player and the
/// animals), restart after the player's death, the way back to the menu, quest rewards, and the
/// scene's cameras.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public Camera PlayerCamera;
    public SmoothFollow SmoothFollowCamera;

    public Action OnPaused;
    public Action OnResumed;

    public bool IsOpenedCharacterScreen { get; set; }

    private void Awake()
    {
        Instance = this;
        RpgData.OnCameraModeChanged += ApplyCameraMode;
        ApplyCameraMode();
    }

    private void OnDestroy()
    {
        RpgData.OnCameraModeChanged -= ApplyCameraMode;
    }

    /// <summary>
    /// A fixed camera follows behind the player; a free one is left where the player turns it.
    /// </summary>
    private void ApplyCameraMode()
    {
        SmoothFollowCamera.enabled = RpgData.IsCameraFixed;
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
        PauseWithoutTime();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
        ResumeWithourTime();
    }

    /// <summary>
    /// Freezes the player and the animals while time runs on.
    /// </summary>
    public void PauseWithoutTime()
    {
        if (OnPaused != null)
        {
            OnPaused();
        }
    }

    public void ResumeWithourTime()
    {
        if (OnResumed != null)
        {
            OnResumed();
        }
    }

    /// <summary>
    /// Brings the player back at its start marker, alive (at half health) with the joystick on.
    /// </summary>
    public void RestartGame()
    {
        RestartPlayer(false);
    }

    public void RestartGameWithFullHp()
    {
        RestartPlayer(true);
    }

    /// <summary>
    /// Offers to watch a video for a full-health restart; without that window it restarts plainly.
    /// </summary>
    public void RestartGameAndAskForAdsWatching()
    {
        if (RessurectFullHpUIController.Instance != null)
        {
            RessurectFullHpUIController.Instance.Open();
        }
        else
        {
            RestartGame();
        }
    }

    public void LoadMainScene()
    {
        LoadingSceneController.LoadScene("StartSceneIsland");
    }

    public void RewardForQuest(Quest quest)
    {
        RpgPlayerController.Instance.RPGSYS.IncXp(quest.Experience);
        RpgData.AddCoins(quest.Coins);
    }

    private void RestartPlayer(bool fullHp)
    {
        var player = RpgPlayerController.Instance;

        // The colliders were switched off at death.
        foreach (Collider col in player.GetComponents<Collider>())
        {
            col.enabled = true;
        }

        player.SetInitialPosition();
        player.Ressurect(fullHp);
    }
}
