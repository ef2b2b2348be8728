/*
 * Serializable data for a quest reward: integer totals defaulting to zero, plus an array of Reward
 * entries, each pairing a code with an amount.
 */
using UnityEngine;
using System; 

[System.Serializable]
public class RewardQuest
{
	#region Keys

	public int id;
	public int money = 0;
	public int exp = 0;
	public int skill = 0;  
	/// <summary>
	/// The empty constructor leaves this array null until it is assigned.
	/// </summary>
	public Reward[] rw; 

	#endregion

	#region Constructor
	public RewardQuest()
	{
		 
	} 
	#endregion
} 

[System.Serializable]
public class Reward
{
	#region Keys

	public int codeReward;
	public int amount;
	#endregion

	#region Constructor
	public Reward()
	{
		 
	} 
	#endregion
} 
