/*
 * Half a second after the object starts, initialises the audio, prefab, badge, camera, game,
 * player and skin configuration once, in the order listed.
 */
using UnityEngine;
using System.Collections;

public class GlobalConfiurator : MonoBehaviour
{
    public GlobalConfiurator() { }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        AudioConfig.Init();
        Velnotia.GlobalAudioManager.Init();
        PrefabManager.Init();
        BadgeConfig.Init();
        Velnotia.Config.CameraConfig.Init();
        Velnotia.Config.GameConfig.Init();
        PlayerConfig.Init();
        SkinsConfig.Init();
    }
}
