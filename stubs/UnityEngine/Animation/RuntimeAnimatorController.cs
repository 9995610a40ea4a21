// Stand-in for UnityEngine.RuntimeAnimatorController: an animator controller asset (a name only here).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
