using UnityEngine;

/// <summary>
/// Kept alive by CubDatabase; writes every cub to PlayerPrefs when the game pauses or quits.
/// </summary>
public class CubDbSaver : MonoBehaviour
{
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Save();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    private void Save()
    {
        CubDatabase.Save();
        PlayerPrefs.Save();
    }
}
