/*
 * Base component giving each quest item a name and an abstract reward action.
 */
using UnityEngine;

public abstract class AbstractQuestItem : MonoBehaviour {

  public string itemName;

  public abstract void RewardItem();

}
