/*
 * Binds the settings sliders to RpgData. Start loads the stored music, sound and sensitivity
 * levels into the sliders, and the write-only properties store new values. A quality choice is
 * held in lazyQuality and shows the restart window when it differs from the stored level; it
 * reaches RpgData only when SetSelectedQualityLevel is called.
 */
using Velnotia;
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindowTabController : MonoBehaviour
{
    public Slider musicSlider;
    public Slider soundSlider;
    public Slider sensitivitySlider;
    public GameObject restartWindow;

    public QualityController.LevelOfQuality lazyQuality { get; private set; }

    void Start()
    {
        musicSlider.value = RpgData.MusicLevel;
        soundSlider.value = RpgData.SoundLevel;
        sensitivitySlider.value = RpgData.TurnSensitivity;
    }

    public float SetMusic
    {
        set
        {
            RpgData.MusicLevel = value;
        }
    }

    public float SetSound
    {
        set
        {
            RpgData.SoundLevel = value;
        }
    }

    public float SetSensitivity
    {
        set
        {
            RpgData.TurnSensitivity = value;
        }
    }

    public void SetSelectedQualityLevel()
    {
        RpgData.QualityLevel = lazyQuality;
    }

    public void SetQualityLevel(int value)
    {
        lazyQuality = (QualityController.LevelOfQuality)value;

        if(lazyQuality != RpgData.QualityLevel)
            restartWindow.SetActive(true);
    }
}
