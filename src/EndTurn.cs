/*
 * Runs an enemy turn on two one-second timers: the first sets the shared enemy flag, the second
 * clears it, gives the turn back to the player and spawns an enemy.
 */
using UnityEngine;

public class EndTurn : MonoBehaviour {
	public void EnemyTurn()
	{
		Invoke ("EnemyStartTurn", 1f);
	}

	private void EnemyEndTurn()
	{
		StaticClass.enemyTurn = false;
		ObjectPlayer.Instance.PlayerTurn();
		SpawnEnemyInMatrix.Instance.Spawn ();
	}

	private void EnemyStartTurn()
	{
		StaticClass.enemyTurn = true;
		Invoke ("EnemyEndTurn", 1f);
	}
}
