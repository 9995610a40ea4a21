/*
 * Serializable record pairing a phrase key with two audio clips and a length that defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public partial class PhraseData {
	public string phraseKey;
	public AudioClip audioEn;
	public AudioClip audioRu;
	public float audioLength = 1;
}
