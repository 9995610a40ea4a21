using System;

/// <summary>
/// A named cut-scene dialog: its phrases are played in order by CutSceneController.
/// </summary>
[Serializable]
public class CutSceneDialog
{
    public string dialogName;
    public PhraseData[] phrases = new PhraseData[0];
}
