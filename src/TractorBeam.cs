/*
 * Every frame casts an unbounded ray straight down; when the first hit on layersToHit is named
 * Potato_Static, its parent moves along its own up axis at tractionSpeed per second.
 */
using UnityEngine;

public class TractorBeam : MonoBehaviour {

	public bool debugRays;
	bool isOnScreen;

	public LayerMask layersToHit;

	public float tractionSpeed = 0.1f;
	public float distance = 10;

	// Use this for initialization
    void Start() {
         // This is a global Physics2D setting, so every 2D raycast in the scene now also hits
         // triggers.
         Physics2D.raycastsHitTriggers = true; 
    }

    void Update () {

       RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, Mathf.Infinity, layersToHit);

        if ( hit.collider != null && hit.collider.name == "Potato_Static" ) {
            Transform parent =  hit.collider.transform.parent.transform;
            parent.Translate(0, tractionSpeed * Time.deltaTime, 0);
        }
	    // Debug visuals
		if (debugRays) {
			// distance sets only the drawn ray's length, not the cast.
			Debug.DrawRay(transform.position,-Vector2.up * distance, Color.red);
		}
	}



	void OnSpawned () {

		Debug.Log ("TractorBeam: OnSpawn");

		isOnScreen = false; 
	}

	// Detect when on screen
	void OnBecameVisible() {
		
		isOnScreen = true;
	}
	
	// Detect when off screen
	void OnBecameInvisible() {
		isOnScreen = false;
	}

}
