/*
 * Shows one tip per scene load, rotating through Tips, with the position kept in PlayerPrefs
 * across sessions.
 */
using System;
using I2.Loc;
using UnityEngine;

public class TipsController : MonoBehaviour
{
    private static int CurrentTipIndex
    {
        get { return PlayerPrefs.GetInt("tipCtrl_curTipIndex", 0); }
        set { PlayerPrefs.SetInt("tipCtrl_curTipIndex", value); }
    }

    public Tip[] Tips;
    public Localize TipText;

    // Use this for initialization
    void Start ()
    {
        Tip curTip = Tips[CurrentTipIndex];
        curTip.TipObject.SetActive(true);
        TipText.SetTerm(curTip.TipTextKey);
        // Advance and wrap: with 3 tips and a stored index of 2, tip 2 is shown, the index becomes
        // 3 and is then reset to 0.
        CurrentTipIndex++;
        if (CurrentTipIndex == Tips.Length)
            CurrentTipIndex = 0;
    }

    [Serializable]
    public class Tip
    {
        public string TipTextKey;
        public GameObject TipObject;
    }

}
