using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// The point near the player that the family follows: pets inside SmallRadius keep pace with
    /// the player until they drift out of BigRadius.
    /// </summary>
    public class FamilyPointStats : MonoBehaviour
    {
        public float BigRadius = 6f;
        public float SmallRadius = 3f;
    }
}
