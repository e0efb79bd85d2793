using UnityEngine;

/// <summary>
/// Moves its wall row down; once below bottom the Row Creator retiles it on top.
/// </summary>
public class MoveDown : MonoBehaviour {

	public float speed;
	public float bottom = -10;

	RowCreator rowCreator;

	void Start () {
		rowCreator = GameObject.Find("Row Creator").GetComponent<RowCreator>();
	}

	void Update () {
		transform.Translate(0, -speed * Time.deltaTime, 0);

		if (transform.position.y < bottom) {
			rowCreator.RetileRow(transform);
		}
	}
}
