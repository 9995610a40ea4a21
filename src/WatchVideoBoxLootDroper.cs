/*
 * Decides on Start what the attached Collectible holds: a watch-video box or a single health or
 * mana potion.
 */
using UnityEngine;

[RequireComponent(typeof(Collectible))]
public class WatchVideoBoxLootDroper : MonoBehaviour
{
    private Collectible _collectible;

    public int chanceWatchVideo = 70;
    public int chanceHealth = 15;
    public int chanceMana = 15;
    
	void Start () {
        _collectible = GetComponent<Collectible>();
        chooseWhatToDrop();
	}

    private void chooseWhatToDrop ()
    {
        // With the defaults, a roll of 0-69 gives the video box, 70-84 a health potion and 85-99 a
        // mana potion; mana takes whatever the first two chances leave.
        int roll = UnityEngine.Random.Range(0, 100); // roll from 0 to 99

        if(chanceWatchVideo > roll)
        {
            // generate video loot box
            _collectible.type = Collectible.CollectibleType.WATCH_VIDEO;
            // The integer Range excludes its max, so the amount is 5 to 39.
            _collectible.amount = UnityEngine.Random.Range(5, 40);
        }
        else if(roll >= chanceWatchVideo && roll < (chanceWatchVideo + chanceHealth))
        {
            // generate health potion
            _collectible.amount = 1;
            _collectible.type = Collectible.CollectibleType.HEALTH_POTION;
           
        }
        else
        {
            // generate mana potion
            _collectible.amount = 1;
            _collectible.type = Collectible.CollectibleType.MANA_POTION;
        }
    }

}
