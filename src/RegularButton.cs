/*
 * A button whose click just fires the OnClick UnityEvent set in the inspector, and is skipped when
 * that event is null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RegularButton : AbstractButton
{
    public UnityEvent OnClick;

    public override void OnBtnClick()
    {
        if (OnClick != null) {
            OnClick.Invoke();
        }
    }
}
