/*
 * Build empties the engine and lays out the scene in code, giving each object its scripts and
 * keeping the components that the example and the tests reach in static fields. Make sets the
 * parent before the local position, so coordinates count from the parent. Prefab switches a
 * template off, so the engine never starts or updates it, and its copies begin inactive as well
 * until something activates them.
 */
using UnityEngine;

/// <summary>
/// The scene as Unity would load it, built in code: every script on its object. Prefabs are kept
/// inactive, as assets outside the scene.
/// </summary>
public static class Scene {

	public static GameManager gameManager;
	public static ScoresManager scores;
	public static SocialManager social;
	public static Transform player;
	public static RotateVariable rotator;
	public static RowController row;
	public static RowCreator rowCreator;
	public static Transform obstaclePrefab;
	public static Transform potatoPrefab;
	public static Transform beamPrefab;

	static GameObject Make(string name, float x, float y, Transform parent = null) {
		GameObject made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	static SpriteRenderer Box(string name, Transform parent) {
		SpriteRenderer box = Make(name, 0, 0, parent).AddComponent<SpriteRenderer>();
		box.sprite = new Sprite(4, 2);
		return box;
	}

	static Transform Prefab(GameObject made) {
		made.SetActive(false);
		return made.transform;
	}

	public static void Build() {
		// Clearing first lets each test's constructor rebuild from an empty scene, with time,
		// input and pools reset.
		Engine.Clear();

		GameObject mainCamera = Make("Main Camera", 0, 0);
		mainCamera.AddComponent<Camera>().orthographicSize = 10;
		mainCamera.AddComponent<ScreenShot>();

		GameObject manager = Make("Game Manager", 0, 0);
		gameManager = manager.AddComponent<GameManager>();
		gameManager.AppName = "Wall Hopper";
		gameManager.AppBundleID = "com.example.wallhopper";
		scores = manager.AddComponent<ScoresManager>();
		social = manager.AddComponent<SocialManager>();

		GameObject playerObject = Make("Player", 0, -6);
		playerObject.AddComponent<Rigidbody2D>();
		playerObject.AddComponent<RandomForce>();
		player = playerObject.transform;

		// The touch area lies on the UI layer, out of the tractor beam's way.
		GameObject touchArea = Make("Touch Area", 0, 0);
		// Layer 5 is bit 32 of a mask, and the beam's mask of 1 holds only bit 0, so its raycasts
		// never stop on this collider.
		touchArea.layer = 5;
		// The box spans x from -10 to 10 and y from -20 to 20. That is larger than the camera's
		// view of 11.25 by 20 units, so the pointer is over it anywhere on screen.
		touchArea.AddComponent<Collider2D>().size = new Vector2(20, 40);
		touchArea.AddComponent<InputMover>();

		rotator = Make("Rotator", 0, 2).AddComponent<RotateVariable>();

		row = Make("Row", 0, 4).AddComponent<RowController>();
		row.left = Box("Left", row.transform).transform;
		row.right = Box("Right", row.transform).transform;
		row.gap = 6;

		GameObject wallRow = Make("Wall Row", 0, 0);
		wallRow.AddComponent<MoveDown>().bottom = -10;
		SpriteRenderer boxL = Box("BoxL", wallRow.transform);
		Box("BoxR", wallRow.transform);

		rowCreator = Make("Row Creator", 0, 10).AddComponent<RowCreator>();
		rowCreator.wall = Prefab(wallRow);
		rowCreator.wallSpr = boxL;
		rowCreator.player = player;

		GameObject obstacle = Make("Obstacle", 0, 0);
		obstacle.AddComponent<TrampolineReset>();
		Make("Bouncing_Tyre", 0, 0, obstacle.transform).AddComponent<Animator>();
		obstaclePrefab = Prefab(obstacle);

		GameObject potato = Make("Potato", 0, 0);
		potato.AddComponent<TrampolineReset>();
		GameObject potatoStatic = Make("Potato_Static", 0, 0, potato.transform);
		potatoStatic.AddComponent<Animator>();
		// Raycasts skip triggers unless Physics2D.raycastsHitTriggers is set, and clearing the
		// engine turns that off.
		potatoStatic.AddComponent<Collider2D>().isTrigger = true;
		potatoStatic.AddComponent<PotatoJumpTrigger>();
		potatoPrefab = Prefab(potato);

		TractorBeam beam = Make("Tractor Beam", 0, 0).AddComponent<TractorBeam>();
		beam.layersToHit = 1;
		beam.debugRays = true;
		beamPrefab = Prefab(beam.gameObject);
	}
}
