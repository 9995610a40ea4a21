// Stand-in for TextMesh Pro's TMPro.TMP_Text: the text component's base. It holds its text (and, through
// UnityEngine.UI.Graphic, its color); no glyphs or meshes are made here.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// Rebuilds the text mesh from the current text; nothing is drawn here, so there is no mesh to build.
        /// </summary>
        public virtual void ForceMeshUpdate()
        {
        }
    }
}
