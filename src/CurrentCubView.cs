using UnityEngine;
using UnityEngine.UI;
using Velnotia;

/// <summary>
/// Shows the selected cub (CubSystem.CurrentCubId): its name, its hunger, joy and health levels
/// and its growth, and follows their changes while enabled.
/// </summary>
public class CurrentCubView : MonoBehaviour
{
    public Text cubName;
    public ProgressBar hunger;
    public ProgressBar joy;
    public ProgressBar health;
    public ProgressBar growth;

    private void OnEnable()
    {
        CubSystem.OnCubStatUpdate += OnCubStatUpdate;
        ShowCurrent();
    }

    /// <summary>
    /// The bars are children that wake after this view's first OnEnable, so the first show is
    /// repeated once they have.
    /// </summary>
    private void Start()
    {
        ShowCurrent();
    }

    private void ShowCurrent()
    {
        if (CubDatabase.cubIds.Contains(CubSystem.CurrentCubId))
        {
            Show(CubSystem.GetCubeById(CubSystem.CurrentCubId));
        }
    }

    private void OnDisable()
    {
        CubSystem.OnCubStatUpdate -= OnCubStatUpdate;
    }

    private void OnCubStatUpdate(CubData data, TimerType type)
    {
        if (data.id == CubSystem.CurrentCubId)
        {
            Show(data);
        }
    }

    private void Show(CubData data)
    {
        cubName.text = data.cubName;
        hunger.SetProgress(data.hungerLevel);
        joy.SetProgress(data.joyLevel);
        health.SetProgress(data.health);
        growth.SetProgress(data.progress);
    }
}
