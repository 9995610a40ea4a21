/*
 * Shows a centred tutorial message at the top of the screen and locks the cursor on a mouse click,
 * freeing it again on Escape. The message fades in while showMsg is set and fades out otherwise.
 * Hint triggers set the text and the flag through setMessage and setShowMsg, and OnGUI reads both
 * each time it draws.
 */
using UnityEngine;

public class ControlsTutorial : MonoBehaviour {
    private string message = string.Empty;
	int w = 550, h = 100;
	bool showMsg;
	Rect textArea;
    GUIStyle style;
    Color textColor;

	// Use this for initialization
	void Awake () {
        style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 36;
        style.wordWrap = true;
        textColor = Color.white;
        // Text starts fully transparent, so nothing shows until setShowMsg(true) starts the fade.
        textColor.a = 0f;
        // Centred horizontally with integer division and fixed to the screen width at Awake: at
        // 1920 pixels wide, x is (1920 - 550) / 2 = 685.
        textArea = new Rect((Screen.width - w) / 2, 0, w, h);
    }
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1))
        {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
        if(Input.GetKeyDown("escape"))
        {
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
	}

	void OnGUI()
    {
		if(showMsg)
        {
			if(textColor.a<=1f)
            {
				// Alpha grows by 0.5 × deltaTime on each OnGUI call, and the check lets it pass 1
				// slightly on its last step.
				textColor.a += 0.5f*Time.deltaTime;
			}
		}
		else
        {
			if(textColor.a>0f)
            {
				textColor.a -= 0.5f*Time.deltaTime;
			}
		}

		style.normal.textColor = textColor;
		GUI.Label(textArea, message, style);      
	}

	public void setShowMsg(bool show){
		showMsg = show;
	}

	public void setMessage(string msg){
		message = msg;
	}
}
