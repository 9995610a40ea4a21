using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Velnotia;

/// <summary>
/// Plays cut-scene dialogs phrase by phrase in its DialogView, each phrase for its audio length.
/// A dialog asked for while another plays waits for it to end.
/// </summary>
public class CutSceneController : MonoBehaviour
{
    public static CutSceneController I;

    /// <summary>
    /// Static, so the tutorials can subscribe before this controller exists.
    /// </summary>
    public static Action OnDialogStarted;
    public static Action OnDialogEnded;

    public DialogView view;

    readonly Queue<CutSceneDialog> _queue = new Queue<CutSceneDialog>();

    public bool IsPlaying { get; private set; }

    void Awake()
    {
        I = this;
    }

    /// <summary>
    /// A null dialog (an unknown key) does nothing.
    /// </summary>
    public void ShowDialog(CutSceneDialog dialog)
    {
        if (dialog == null)
        {
            return;
        }

        if (IsPlaying)
        {
            _queue.Enqueue(dialog);
            return;
        }

        StartCoroutine(PlayDialog(dialog));
    }

    IEnumerator PlayDialog(CutSceneDialog dialog)
    {
        IsPlaying = true;

        if (OnDialogStarted != null)
        {
            OnDialogStarted();
        }

        foreach (PhraseData phrase in dialog.phrases)
        {
            view.SetPhrase(new DialogPhrase
            {
                entity = new DialogEntity { icon = phrase.icon, name = phrase.character.ToString() },
                text = phrase.phrase
            });

            if (!string.IsNullOrEmpty(phrase.audiowKey))
            {
                GlobalAudioManager.PlaySound(phrase.audiowKey);
            }

            yield return new WaitForSeconds(phrase.audioLength);
        }

        view.Hide();
        IsPlaying = false;

        if (OnDialogEnded != null)
        {
            OnDialogEnded();
        }

        if (_queue.Count > 0)
        {
            ShowDialog(_queue.Dequeue());
        }
    }
}
