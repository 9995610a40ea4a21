using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the island tutorial on block by block. A block may play a cut-scene dialog, switch on
/// its objects (a window, a trigger) and then show its GameTutorialUIController element; it ends
/// when the player does what it asks (EndTutorialBlock). After the last block the tutorial is
/// complete.
/// </summary>
public class TutorialController : MonoBehaviour
{
    [Serializable]
    public class TutorialBlock
    {
        public CutSceneDialog dialog;
        public GameObject[] objectsToActivate = new GameObject[0];
        /// <summary>
        /// Name of the GameTutorialUIController element; empty shows none.
        /// </summary>
        public string elementKey;
    }

    public static TutorialController I;

    public TutorialBlock[] blocks;

    int _index;

    void Awake()
    {
        I = this;
        _index = 0;
    }

    /// <summary>
    /// Waits one frame, so the tutorial UI has subscribed to the dialog events first.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        StartBlock();
    }

    public void EndTutorialBlock()
    {
        if (_index >= blocks.Length)
        {
            return;
        }

        GameTutorialUIController.Instance.HideCurrent();
        _index++;

        if (_index >= blocks.Length)
        {
            GameTutorialUIController.Instance.CompleteGameTutorial();
            return;
        }

        StartBlock();
    }

    void StartBlock()
    {
        if (_index >= blocks.Length)
        {
            return;
        }

        StartCoroutine(RunBlock(blocks[_index]));
    }

    IEnumerator RunBlock(TutorialBlock block)
    {
        if (block.dialog != null && block.dialog.phrases != null && block.dialog.phrases.Length > 0)
        {
            CutSceneController.I.ShowDialog(block.dialog);
            while (CutSceneController.I.IsPlaying)
            {
                yield return null;
            }
        }

        foreach (GameObject obj in block.objectsToActivate)
        {
            obj.SetActive(true);
        }

        if (!string.IsNullOrEmpty(block.elementKey))
        {
            GameTutorialUIController.Instance.ShowElement(block.elementKey);
        }
    }
}
