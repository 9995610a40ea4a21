using System;
using UnityEngine;

/// <summary>
/// One entry of the audio config: the clip played under clipName and its volume.
/// </summary>
[Serializable]
public class SoundItem
{
    public string clipName;
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume = 1f;
}
