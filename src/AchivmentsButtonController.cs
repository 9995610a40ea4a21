/*
 * A badge button that dims its own image while its mission is incomplete. On click, it sends its
 * image, badge data and completion state to AchivmentController's panel. setUpSelfView runs on
 * every enable, so the look follows progress made while the button was hidden, and it sets
 * _badgeData before any click can use it.
 */
using UnityEngine;
using UnityEngine.UI;
using Velnotia;

public class AchivmentsButtonController : AbstractButton
{
    public MissionType missionType;

    public int KilledEnemies;
    Image _img;
    BadgeData _badgeData;

    void OnEnable()
    {
        base.OnEnable();
        _img = GetComponent<Image>();
        setUpSelfView();
    }

    public override void OnBtnClick()
    {
        bool isFinish = IsMissionCompleted();
        Debug.Log("[AchivmentsButtonController] : " + isFinish);
        AchivmentController.Instance.SetDescription(_img, _badgeData, isFinish);
    }

    private bool IsMissionCompleted()
    {
        bool result = false;
        // KILLED_20 and UNKNOWN missions are judged against the KilledEnemies threshold set on
        // this button; every other type is looked up by mission type.
        if (missionType == MissionType.KILLED_20 || missionType == MissionType.UNKNOWN)
        {
            result = BadgesController.Instance.IsCompletedKiled(KilledEnemies);
        }
        else
        {
            result = BadgesController.Instance.IsCompleted(missionType);
        }
        return result;
    }

    private void setUpSelfView()
    {
        bool isCompleted = IsMissionCompleted();

        _badgeData = BadgesController.Instance.GetBadgetData(missionType);
        _img.sprite = _badgeData.image;

        // Only alpha changes: 1 when completed, 0.3 otherwise; the RGB values are kept.
        _img.color = new Color(_img.color.r, _img.color.g, _img.color.b, isCompleted ? 1f : 0.3f);
    }
}
