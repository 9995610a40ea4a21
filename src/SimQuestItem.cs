/*
 * Serializable quest entry made of text keys, a required item name and count, and coin and XP
 * rewards.
 */
using System;

[Serializable]
public class SimQuestItem
{
	public string NameKey;
	public string DescKey;
	public string ItemName;
	public string ItemCount;
	public int RewardCoins;
	public int RewardXp;
}
