using UnityEngine;

public class RowController : MonoBehaviour {

	public Transform left;
	public Transform right;
	public float gap;

	private float wL;
	private float wR;

	// Use this for initialization
	void Start () {

		SpriteRenderer rendL = left.GetComponent<SpriteRenderer>();
		SpriteRenderer rendR = right.GetComponent<SpriteRenderer>();

		Bounds boundsLeft = rendL.sprite.bounds;
		Bounds boundsRight = rendR.sprite.bounds;

		wL = boundsLeft.size.x * left.localScale.x;
		wR = boundsRight.size.x * right.localScale.x;

		SetGap(gap);

	}
	
	// Update is called once per frame
	void Update () {
	}

	void SetGap(float width)
	{

		// Move Left and Right Box to create Gap
		left.transform.position = new Vector3( transform.position.x - wL/2 - gap/2, transform.position.y, transform.position.z );
		right.transform.position = new Vector3( transform.position.x + wR/2 + gap/2 , transform.position.y, transform.position.z );

	}
}
