/*
 * Plays scripted dialogs loaded from the DialogData asset under Resources/Data. ShowDialog finds a
 * dialog by id, resets the phrase index, marks the dialog active, raises OnDialogStarted and shows
 * the first phrase. Each NextPhrase call shows the following phrase, and the call after the last
 * one raises OnDialogEnded and clears DialogActive. With two phrases, ShowDialog shows phrase 0,
 * one NextPhrase shows phrase 1, and a second ends the dialog.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class DialogController : MonoBehaviour
{
    public static DialogController Instance;
    public bool DialogActive { get; private set;}
    
    public System.Action<string> OnDialogStarted;
    public System.Action<string> OnDialogEnded;
    
    private DialogData _dialogData;
    private int _phraseIndex;
    private Dialog _currentDialog;
    private IDialogView _view;
    
    private void Awake()
    {
        Instance = this;
        _dialogData = Resources.Load<DialogData>("Data/DialogData");
        if (_dialogData == null)
        {
            Debug.LogError("Dialog data not found");
        }
        DialogActive = false;
    }
    
    public void NextPhrase()
    {
        // Requires a prior successful ShowDialog, since it reads the current dialog and view.
        if (_phraseIndex == _currentDialog.phrases.Count)
        {
            if (OnDialogEnded != null)
                OnDialogEnded(_currentDialog.dialogId);
            DialogActive = false;
            return;
        }
        _view.SetPhrase(_currentDialog.phrases[_phraseIndex++]);
    }
    
    private Dialog FindDialogById(string dialogId)
    {
        foreach (Dialog dialog in _dialogData.dialogs)
        {
            if (dialog.dialogId == dialogId)
            {
                return dialog;
            }
        }
        return null;
    }
    
    public void ShowDialog(string dialogId, IDialogView view)
    {
        var dialog = FindDialogById(dialogId);
        if (dialog == null)
        {
            Debug.LogWarning("No dialog found with id: " + dialogId);
            return;
        }
        _currentDialog = dialog;
        
        _view = view;
        _phraseIndex = 0;
        DialogActive = true;
       
        if (OnDialogStarted != null)
            OnDialogStarted(_currentDialog.dialogId);
        
        NextPhrase();
    }
}
