using UnityEngine;

public class RandomForce : MonoBehaviour {

	private Rigidbody2D body;
	private bool pressed;
	public float force = 1500F;
	public float torque = 200F;
	public float offset = 2000F;

	// Use this for initialization
	void Start () {
	
		body = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// Input is read each frame; the press is applied at the next physics step.
		if (Input.GetButtonDown("Fire1")) pressed = true;
	}

	void FixedUpdate()
	{
		if (pressed)
		{
			pressed = false;
			// Each press pushes up by force, sideways by a random amount within plus or minus
			// offset.
			body.AddForce(new Vector2( Random.Range(-offset, offset),force) );
			// Random spin of up to torque in either direction.
			body.AddTorque( Random.Range(-torque,torque)   );
		}
	}
}
