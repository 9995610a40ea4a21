/*
 * Holds a serializable QuestDto that pairs a quest Id with an integer State.
 */
using UnityEngine;

public class SimQuestController : MonoBehaviour
{
    [System.Serializable]
    public class QuestDto
    {
        public int Id;
        public int State;
    }
}
