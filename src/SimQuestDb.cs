/*
 * Component holding the array of quest entries for a scene.
 */
using UnityEngine;

public class SimQuestDb : MonoBehaviour
{
	public SimQuestItem[] SceneQuests;
}
