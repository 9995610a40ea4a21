// Stand-in for TextMesh Pro's TMPro.TextMeshPro: the 3-D text component (text and color, see TMP_Text).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
