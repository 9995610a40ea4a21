/*
 * Holds inspector-set title and description strings for a fact's opened and closed states.
 */
using UnityEngine;

public class Fact : MonoBehaviour {

    [Header("Opened")]
    public string TitleOpened;
    public string DescriptionOpened;

    [Header("Closed")]
    [Space(5)]
    public string TitleClosed;
    public string DescriptionClosed;  
}
