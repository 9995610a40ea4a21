/*
 * Shares the most recently awakened instance, and its SceneName, through the static field I.
 */
using UnityEngine;

public class SceneConfig : MonoBehaviour {

    public static SceneConfig I;
    
    public string SceneName;

    private void Awake() {
        I = this;
    }
}
