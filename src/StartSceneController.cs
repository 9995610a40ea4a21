/*
 * Button handlers for the start scene: Play loads the island game scene through the loading scene.
 * Each social button plays a click, logs an analytics event and opens the studio's page in the
 * browser.
 */
using Velnotia;
using UnityEngine;

public class StartSceneController : MonoBehaviour
{
    public StartSceneController() { }
    public void PlayBtnAction()
    {
        LoadingSceneController.LoadScene("GameSceneIsland");
    }

    public void OpenFb()
    {
        GlobalAudioManager.PlaySound("click");
        AnalyticsController.Fb();
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    public void OpenTw()
    {
        AnalyticsController.Tw();
        GlobalAudioManager.PlaySound("click");
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    public void OpenVk()
    {
        GlobalAudioManager.PlaySound("click");
        AnalyticsController.Vk();
        Application.OpenURL("https://vk.com/examplestudio");
    }
}
