/*
 * Queues and shows home-scene cutscene dialogs, picked by name from the dialogs array. On the
 * first visit, and on the first visit after a mate is found, it stacks intro dialogs and shows one
 * after a short delay. Each next one follows two seconds after a dialog ends. Buying certain home
 * items, or reaching the DLC level, shows an info dialog at once. PlayerPrefs flags limit each
 * intro to a single showing across sessions.
 */
using System.Collections;
using Velnotia;
using System.Linq;
using System.Collections.Generic;

public class HomeCutSceneController :  UnityEngine.MonoBehaviour
{
    public static HomeCutSceneController I;
    public CutSceneDialog[] dialogs;

    /// <summary>
    /// A stack, so the last pushed plays first: on a first visit with a mate, HomeIntro pops before
    /// BreedIntro.
    /// </summary>
    readonly Stack<string> _dialogsToShow = new Stack<string>();

    public HomeCutSceneController() { }

    static bool IsFirstTime
    {
        // An absent key reads as 1, so a fresh install counts as the first time.
        get { return UnityEngine.PlayerPrefs.GetInt("homeCS_firsttime", 1) == 1; }
        set { UnityEngine.PlayerPrefs.SetInt("homeCS_firsttime", value ? 1 : 0); }
    }
    
    static bool IsFirstTimeWithMate
    {
        get { return UnityEngine.PlayerPrefs.GetInt("homeCS_firstTimeMate", 1) == 1; }
        set { UnityEngine.PlayerPrefs.SetInt("homeCS_firstTimeMate", value ? 1 : 0); }
    }
    bool FirstTimeWithMate
    {
        // True only once a mate has been found and the mate intro has not run yet.
        get { return RpgData.FindMate && IsFirstTimeWithMate; }
    }
    
    void TryShowDialog()
    {
        if (_dialogsToShow.Count > 0)
        {
            ShowDialog(_dialogsToShow.Pop());
        }
    }
    
    /// <summary>
    /// Runs on each OnDialogEnded; the next queued dialog appears two seconds later, and nothing
    /// appears when the queue is empty.
    /// </summary>
    void OnDialogOver()
    {
        StartCoroutine(ShowDialogWithDelay());
    }
    
    IEnumerator ShowDialogWithDelay()
    {
        yield return new UnityEngine.WaitForSeconds(2f);
        TryShowDialog();
    }
    
    void Awake()
    {
        I = this;
    }
    
    void OnEnable()
    {
        RpgData.OnHomeItemBought += OnHomeItemBought;
    }
    
    void OnDisable()
    {
        RpgData.OnHomeItemBought -= OnHomeItemBought;
    }
    
    IEnumerator Start()
    {
        if (FirstTimeWithMate)
        {
            // Flags are cleared when the dialog is queued, so quitting before it shows still skips
            // it next time.
            IsFirstTimeWithMate = false;
            _dialogsToShow.Push("BreedIntro");
        }

        if (IsFirstTime)
        {
            IsFirstTime = false;
            _dialogsToShow.Push("HomeIntro");
        }

        yield return new UnityEngine.WaitForSeconds(0.5f);
        RpgPlayerController.Instance.RPGSYS.OnLevelUp += OnLvlUp;
        // OnDialogEnded is hooked before the first dialog shows, so the end of that dialog can
        // bring on the next one.
        CutSceneController.OnDialogEnded += OnDialogOver;
        
        TryShowDialog();
    }

    void OnHomeItemBought(HomeItemType itemType)
    {
        if (itemType == HomeItemType.ISLAND_STATUE_OF_MASTER_CHEE)
        {
            StatueBought();
        }

        if (itemType == HomeItemType.ISLAND_CHICKENS)
        {
            ChikensBought();
        }

        if (itemType == HomeItemType.ISLAND_TRAILER)
        {
            TrailerBought();
        }
    }

    void OnDestroy()
    {
        RpgPlayerController.Instance.RPGSYS.OnLevelUp -= OnLvlUp;
        CutSceneController.OnDialogEnded -= OnDialogOver;
    }

    void OnLvlUp(int lvl)
    {
        // Only the level exactly equal to MinDlcLevel shows the dialog; later level-ups don't.
        if (lvl == Velnotia.Config.GameConfig.MinDlcLevel)
        {
            ShowDialog("LocationInfo");
        }
    }

    void StatueBought()
    {
        ShowDialog("StatueInfo");
    }

    void TrailerBought()
    {
        ShowDialog("TrailerInfo");
    }

    void ChikensBought()
    {
        ShowDialog("ChickensInfo");
    }


    /// <summary>
    /// Static entry points that forward to the current instance and do nothing while none exists.
    /// </summary>
    public static void OnStatueBought()
    {
        if (I != null)
        {
            I.StatueBought();
        }
    }

    public static void OnTrailerBought()
    {
        if (I != null)
        {
            I.TrailerBought();
        }
    }

    public static void OnChikensBought()
    {
        if (I != null)
        {
            I.ChikensBought();
        }
    }

    void ShowDialog(string key)
    {
        // FirstOrDefault passes null when no dialog has that name.
        CutSceneController.I.ShowDialog(dialogs.FirstOrDefault(t => t.dialogName == key));
    }
}
