/*
 * One day's reward tile for DailyRewardManager. Awake caches this object's Animator and writes
 * Reward into the first child Text. UnlockReward sets lockState 1 on all four animators, and
 * AlreadyUnlockedReward sets 2 only on the tile's own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItemController : MonoBehaviour
{
    public int Reward;

    private Animator lockSystemAnimator;
    public Animator coinTextAnimator;
    public Animator lockAnimator;
    public Animator lockLightAnimator;
    
    void Awake()
    {
        lockSystemAnimator = GetComponent<Animator>();
        GetComponentInChildren<Text>().text = Reward.ToString();
    }

    public void UnlockReward()
    {
        lockSystemAnimator.SetInteger("lockState", 1);
        coinTextAnimator.SetInteger("lockState", 1);
        lockAnimator.SetInteger("lockState", 1);
        lockLightAnimator.SetInteger("lockState", 1);
    }

    public void AlreadyUnlockedReward()
    {
        lockSystemAnimator.SetInteger("lockState", 2);
    }
}
