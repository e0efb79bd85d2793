using UnityEngine;
using PathologicalGames;

/// <summary>
/// Recycles a fixed set of pooled wall rows; each recycled row adds one point to the score.
/// </summary>
public class RowCreator : MonoBehaviour {


	public Transform wall;
	public SpriteRenderer wallSpr;
	public Transform player;

	float wallHeight;
	float spawnFreq;

	// High Waller Options
	public int rowsOnScreen = 10;
	public float minLeftPos = -12; // Min Left Position
	public float maxRightPos = 12; // Max Right Position

	public int minRunLen = 3; // Minimum Length of a run
	public int maxRunLen = 6; // Maximum Length of a run

	public float maxGapWidth = 10; // Maximum size of gap between two walls
	public float minGapWidth = 8; // Minimum size of gap between two walls

	public int slideHeight = 3; // Sliede horizontal wall

	public float scoreForMaxWidth = 1000;

	float gapWidth;

	float centerX;
	float lastWallY;
	float lastWallLX;
	float lastWallRX;

	int runCountdown;
	int runHeightCountdown;

	bool slideLast;
	bool isLeftOfCurrent;

	public string poolName = "Walls";

	GameManager gm;

	public float speed = 8;

	void Start () {

		gm = GameObject.Find("Game Manager").GetComponent<GameManager>();

		gm.OnReset += OnReset;

		Bounds boundsWall = wallSpr.sprite.bounds;
		wallHeight = boundsWall.size.y * wallSpr.transform.localScale.y;

		SetInitialRows();

		// Example: a wall 2 high at speed 8 gives 0.25, then less an eighth gives 0.21875.
		spawnFreq = wallHeight / speed;
		spawnFreq -= spawnFreq / 8;

	}

	void Update() {
	}

	public void RetileRow(Transform hWall){
	
		Vector3 pos = hWall.position;
		// Moves the row above the whole stack, e.g. 10 rows of height 2 lift it by 20.
		pos.y += (rowsOnScreen * wallHeight);
		
		Transform gapl = hWall.Find("BoxL");
		Transform gapr = hWall.Find("BoxR");

		Vector3 posL = gapl.localPosition;
		Vector3 posR = gapr.localPosition;
		
		// During a run, slideHeight rows slide first, then runCountdown straight rows follow.
		if (runCountdown > 0) { // Continue existing run.

			if ( slideLast ) { // Slide the Horizontal Wall

				runHeightCountdown --;
				if ( runHeightCountdown == 0){

					// After the slide, the trailing wall catches up so the gap is back to gapWidth
					// around the new center.
					if ( isLeftOfCurrent){
						lastWallRX = centerX + gapWidth / 2;
					} else {
						lastWallLX = centerX - gapWidth / 2;
					}

					slideLast = false; 
				}
			} else {

				 runCountdown --;

			}
			posL.x = lastWallLX;
			posR.x = lastWallRX;
			

		} else { // Create a new run

			// Only the wall on the side the center moves to shifts now, so the gap is wider while
			// sliding.
			float newC = Random.Range(minLeftPos, maxRightPos);

			isLeftOfCurrent = newC < centerX;

			if (isLeftOfCurrent) {
				lastWallLX = newC - gapWidth / 2;
			} else {
				lastWallRX = newC + gapWidth / 2;
			}
		
			posL.x = lastWallLX;
			posR.x = lastWallRX;

			// The integer Random.Range excludes its maximum, so the defaults give runs of 3 to 5
			// rows.
			runCountdown = Random.Range(minRunLen, maxRunLen);
			runHeightCountdown = slideHeight;

			centerX = newC;
			slideLast = true;
		}

		hWall.position = pos;
		gapl.localPosition = posL;
		gapr.localPosition = posR;

		gm.IncrementScore();		

	}


	void OnReset() {
		
		gm.KillSpawnPool(poolName);
		SetInitialRows();
		
	}

	void SetInitialRows() {

		Vector3 currentPos =  transform.position;

		gapWidth = maxGapWidth;

		lastWallY = currentPos.y;
		lastWallLX = -(gapWidth / 2);
		lastWallRX = (gapWidth / 2);

		centerX = currentPos.x;

		// Starting with runCountdown 5 and no slide, the first five recycled rows keep the
		// straight start walls.
		slideLast = false;
		runCountdown = 5; // First five are straight walls

		// Variables used for the initial creation to set width at start
		float gap = maxGapWidth;	
		float differential = maxRightPos - minLeftPos;

		// Create od walls and stretch each further apart till they reach smallest gap.
		for (int n = 0; n < rowsOnScreen; n++ ) {

			// Rows are spawned at this object's position and then stacked downward one wall height
			// apart.
			Transform nWall = PoolManager.Pools[poolName].Spawn(wall, currentPos, Quaternion.identity );
			
			MoveDown md = nWall.GetComponent<MoveDown>();
			md.speed = speed; 

			Transform left = nWall.Find("BoxL");
			Vector3 gl = left.localPosition;
			
			gl.x = -(gap / 2);
			left.localPosition = gl;
			
			Transform right = nWall.Find("BoxR");
			Vector3 gr = right.localPosition;
			
			gr.x = gap / 2;
			right.localPosition = gr;

			currentPos.y -=  wallHeight;
			// Example: differential 24, maxGapWidth 10 and 10 rows add 1.4 per row, so the gap
			// grows from 10 toward 24.
			gap += (differential - maxGapWidth) / rowsOnScreen;
			Debug.Log ("Using gap: " + gap);
		}	
		

	}


}
