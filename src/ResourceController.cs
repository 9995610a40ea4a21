/*
 * At start, shows one set of objects and hides the other according to the loaded scene: inHome
 * objects in the home island scene, and inGame objects in the game island scene. In any other
 * scene nothing is changed.
 */
using Velnotia;
using UnityEngine;

public class ResourceController : MonoBehaviour
{
    public GameObject[] inGame;
    public GameObject[] inHome;

    void Start()
    {
        if (LoadingSceneController.CurrentSceneName == "HomeSceneIsland")
        {
            foreach (var t in inGame)
            {
                t.SetActive(false);
            }
            foreach (var t in inHome)
            {
                t.SetActive(true);
            }
        }

        if (LoadingSceneController.CurrentSceneName == "GameSceneIsland")
        {
            foreach (var t in inGame)
            {
                t.SetActive(true);
            }
            foreach (var t in inHome)
            {
                t.SetActive(false);
            }
        }
    }
}
