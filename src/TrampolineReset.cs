/*
 * On pool spawn, reactivates the Bouncing_Tyre child for objects whose name contains Obstacle,
 * otherwise Potato_Static, and sets its animator's Jumping flag.
 */
using UnityEngine;

public class TrampolineReset : MonoBehaviour {
	GameObject bounceObj;
	Animator anim;

	void OnSpawned () {

		if (transform.name.Contains("Obstacle")) {

			bounceObj = transform.Find("Bouncing_Tyre").gameObject;

		} else {

			bounceObj = transform.Find("Potato_Static").gameObject;
		}
		
		anim = bounceObj.GetComponent<Animator>();

		bounceObj.SetActive(true);
		
		anim.SetBool("Jumping", true);
	}
}
