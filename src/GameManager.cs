using UnityEngine;
using PathologicalGames;

/// <summary>
/// Holds the score and the game's state for the other scripts; a restart raises OnReset.
/// </summary>
public class GameManager : MonoBehaviour {

	public int score;

	public bool onMenu;
	public bool isHit;
	public bool onInstructions;

	public string AppName;
	public string AppBundleID;

	public event System.Action OnReset;

	public void IncrementScore() {
		score++;
	}

	public void KillSpawnPool(string poolName) {
		PoolManager.Pools[poolName].DespawnAll();
	}

	public void Restart() {
		score = 0;
		isHit = false;
		if (OnReset != null) {
			OnReset();
		}
	}
}
