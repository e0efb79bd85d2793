/*
 * Spins the object about Z while the game manager is not on menu, hit or instructions, at a speed
 * Update raises with the score.
 */
using UnityEngine;

public class RotateVariable : MonoBehaviour {

	GameManager gm;
	int lastScore;

	public float speed;
	public float startSpeed = 32;
	public float maxSpeed = 50;
	public float increment = 0.1f;
	public float atEachScore = 5; // increment speed every X points of score

	void Start() {
		gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
		lastScore = gm.score;
		speed = startSpeed;
	}

	void LateUpdate(){
		if(!gm.onMenu && !gm.isHit && !gm.onInstructions ) {

			transform.Rotate(0, 0, speed * Time.deltaTime);
		}
	}

	void Update() {

		// Speed is recomputed only when the score changes, and the division is in floating point:
		// score 50 gives 32 + 50 / 5 * 0.1 = 33, and the 50 cap is reached at score 900.
		if ( lastScore != gm.score) {

			// calculate new speed
			speed = startSpeed + ( gm.score / atEachScore * increment );

			if ( speed > maxSpeed ){
				speed = maxSpeed;
			}
			lastScore = gm.score;
		}

	}

}
