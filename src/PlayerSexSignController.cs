/*
 * On start, writes the saved player name and sets the first child Image to the boy or girl sprite,
 * depending on RpgData.IsPlayerBoy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSexSignController : MonoBehaviour {

    public Text name;
    public Sprite boy;
    public Sprite girl;
    Image _sign;

	// Use this for initialization
	void Start () {
        _sign = GetComponentInChildren<Image>();	

        if(RpgData.IsPlayerBoy) _sign.sprite = boy;
        else _sign.sprite = girl;

        name.text = RpgData.PlayerName;
	}
}
