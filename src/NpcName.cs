using System;

/// <summary>
/// Names the character a quest is given by or talks to.
/// </summary>
[Serializable]
public class NpcName
{
    public string name;
}
