/*
 * Serializable data for dialogs. A DialogData asset holds speaker entities and dialogs; each
 * dialog is an id plus ordered phrases, and each phrase pairs a speaker's icon and name with its
 * text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DialogName
{
    public string name;

    public bool Empty()
    {
        return string.IsNullOrEmpty(name);
    }
}

[Serializable]
public class DialogEntity
{
    public Sprite icon;
    public string name;
}

[Serializable]
public class DialogPhrase
{
    public DialogEntity entity;
    public string text;
}

[Serializable]
public class Dialog
{
    public string dialogId;
    public List<DialogPhrase> phrases = new List<DialogPhrase>();
}

[Serializable]
public class DialogData : ScriptableObject
{
	public List<DialogEntity> entities = new List<DialogEntity>();
	public List<Dialog> dialogs = new List<Dialog>();
}
