/*
 * Each time the object is enabled, sets the Scrollbar on the same object to 1 at the end of that
 * frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
    public class ScrollInitPostion : MonoBehaviour
    {
        private Scrollbar _scrollbarbar;

        private void Start()
        {
            // The reference is taken in Start, while the coroutine started from OnEnable reads it
            // only after waiting for the end of the frame.
            _scrollbarbar = GetComponent<Scrollbar>();
        }

        private void OnEnable()
        {
            SetUpInitPossition();
        }

        private void SetUpInitPossition()
        {
            StartCoroutine(setUpInitPossition());
        }

        private IEnumerator setUpInitPossition()
        {
            yield return new WaitForEndOfFrame();
            _scrollbarbar.value = 1;
        }


    }
}
