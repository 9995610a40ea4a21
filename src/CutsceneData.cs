/*
 * Defines cutscene speakers, single phrase entries with text, audio key, id and icon, and an asset
 * that holds an array of them.
 */
using UnityEngine;

public enum CutsceneCharacter {
    Player,
    Location,
    Yara,
    Tirana,
    Mastiff,
    Crow
}

public partial class PhraseData {
    public CutsceneCharacter character;
    public string phrase;
    public string audiowKey;
    public int id;
    public Sprite icon;
}

[System.Serializable]
[CreateAssetMenu(fileName = "GameConfig", menuName = "Scriptables/Cut scene data", order = 3)]
public class CutsceneData : ScriptableObject {
    public PhraseData[] data;
}
