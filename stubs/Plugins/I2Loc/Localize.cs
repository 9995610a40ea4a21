// Stand-in for I2 Localization's I2.Loc.Localize: the component that names the localization term its object
// shows. It holds the term; there are no translations here.
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField]
        private string mTerm = string.Empty;

        public string Term
        {
            get { return mTerm; }
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
        }
    }
}
