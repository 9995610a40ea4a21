using System.Collections;
using UnityEngine;

namespace Velnotia.BoomLib
{
    /// <summary>
    /// Runs target on owner and keeps the last value it yielded, so a caller can wait for the
    /// coroutine and then read its outcome.
    /// </summary>
    public class CoroutineWithData
    {
        public Coroutine coroutine { get; private set; }
        public object result;

        private readonly IEnumerator _target;

        public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
        {
            _target = target;
            coroutine = owner.StartCoroutine(Run());
        }

        private IEnumerator Run()
        {
            while (_target.MoveNext())
            {
                result = _target.Current;
                yield return result;
            }
        }
    }
}
