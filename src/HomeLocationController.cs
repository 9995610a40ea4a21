/*
 * On start, loads the PlayerSettings scene on top of the current one instead of replacing it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeLocationController : MonoBehaviour
{
    public HomeLocationController() { }

    void Start()
    {
        SceneManager.LoadScene("PlayerSettings", LoadSceneMode.Additive);
    }
}
