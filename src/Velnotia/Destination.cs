/*
 * Marker component for a point a cub can move to, tagged with a section and a kind: reachable,
 * unreachable, or a feeding spot.
 */
using System;
using Random = UnityEngine.Random;

namespace Velnotia
{
    using System;
    using UnityEngine;

    public class Destination : MonoBehaviour
    {
        public Section section;
        public Type type;

        public enum Section
        {
            FIRST,
            SECOND,
            THIRD
        }

        public enum Type
        {
            Reachable,
            Unreachable,
            Feed,
        }
    }
}
