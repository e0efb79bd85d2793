/*
 * While the mouse is over this object's collider and Fire1 is held, the Player object slides
 * horizontally to the cursor.
 */
using UnityEngine;

public class InputMover : MonoBehaviour
{
	private Transform player;
		
	// Use this for initialization
	void Start ()
	{
		player = GameObject.Find("Player").transform;
	}
	
	void OnMouseOver ()
	{
		if (Input.GetButton("Fire1")) {
			Vector3 p = player.transform.position;
			// Only x follows the cursor, so the player's height and depth stay unchanged.
			p.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			player.transform.position = p;
			Debug.Log("Transform position = " + p);
			Debug.Log("Screen x = " + Screen.width + ", y = " + Screen.height);
		}
	}
}
