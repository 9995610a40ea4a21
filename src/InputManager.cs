/*
 * Holds on-screen button references and camera tuning values. It reads presses of joystick buttons
 * 0 to 5 for the pad chosen by joystickNumber. Each check is true only in the frame the button
 * goes down.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public enum JoystickButton
    {
        A,
        B,
        X,
        Y,
        RB,
        LB
    };

    public AbstractButton incAttackBtn;
    public AbstractButton lookAtEnemyBtn;
    public AbstractButton attackBtn;
    public AbstractButton healButton;
    public AbstractButton manaButton;

    Transform target;
    Vector3 m_CamForward;
    Vector3 m_Move;
    Vector3 m_Center;
    Vector2 m_PreviousTouchPos;

    /// <summary>
    /// Selects which pad's buttons are read; with 1, the A check asks for "joystick 1 button 0".
    /// </summary>
    public int joystickNumber = 1;

    float x, y;
    [HeaderAttribute("Camera Handler")]
    [SpaceAttribute(5)]
    public float perspectiveZoomSpeed = 0.5f;
    float Xsensitivity = 1;
    float Ysensitivity = 1;
    float distance = 10.0f;
    float xSpeed = 250.0f;
    float ySpeed = 120.0f;
    float yMinLimit = -20f;
    float yMaxLimit = 80f;
    int xsign = 1;

    // Use this for initialization
    void Start()
    {

    }

    bool JoystickBtnA()
    {
        return Input.GetKeyDown("joystick " + joystickNumber + " button 0");
    }

    bool JoystickBtnB()
    {
        return Input.GetKeyDown("joystick " + joystickNumber + " button 1");
    }

    bool JoystickBtnX()
    {
        return Input.GetKeyDown("joystick " + joystickNumber + " button 2");
    }

    bool JoystickBtnY()
    {
        return Input.GetKeyDown("joystick " + joystickNumber + " button 3");
    }

    /// <summary>
    /// LB reads button 4 and RB reads button 5.
    /// </summary>
    bool JoystickLB()
    {
        return Input.GetKeyDown("joystick " + joystickNumber + " button 4");
    }


    bool JoystickRB()
    {
        return Input.GetKeyDown("joystick " + joystickNumber + " button 5");
    }
}
