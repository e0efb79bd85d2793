using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job, through the scene that the example loads, then the rules that the jobs
/// rest on. Each test starts from the loaded scene after its first frame.
/// </summary>
public class GameTests {

	const string Message = "I got a score of 7 on Wall Hopper.  Beat that! https://play.google.com/store/apps/details?id=com.example.wallhopper";

	readonly StringWriter log = new StringWriter();

	public GameTests() {
		Console.SetOut(log);
		Scene.Build();
		Engine.Step();
		Take();
	}

	string Take() {
		string text = log.ToString();
		log.GetStringBuilder().Clear();
		return text;
	}

	static Transform Spawn(Transform prefab, float x, float y) {
		return PoolManager.Pools["Trampolines"].Spawn(prefab, new Vector3(x, y, 0), Quaternion.identity);
	}

	[Fact]
	public void DragMovesThePlayerToThePointersXWhileFire1IsHeld() {
		Input.mousePosition = new Vector3(810, 960, 0);
		Engine.Step();
		Assert.Equal(0, Scene.player.position.x);
		Input.held.Add("Fire1");
		Engine.Step();
		// With Fire1 held, the player takes the pointer's x: (810 - 540) × 20 / 1920 = 2.8125
		// world units.
		Assert.Equal(2.8125f, Scene.player.position.x, 3);
		Assert.Equal(-6, Scene.player.position.y);
		Assert.Contains("Screen x = 1080, y = 1920", Take());
	}

	[Fact]
	public void TapLaunchesTheBodyOnceUpWithRandomSideAndSpin() {
		Input.pressed.Add("Fire1");
		// One frame with two physics steps, then a plain frame: y velocity equals a single push of
		// 1500 scaled by 0.02, so the tap launches only once.
		Engine.Step(1, 2);
		Engine.Step();
		Rigidbody2D body = Scene.player.GetComponent<Rigidbody2D>();
		Assert.Equal(1500 * 0.02f, body.velocity.y, 3);
		Assert.InRange(body.velocity.x, -2000 * 0.02f, 2000 * 0.02f);
		Assert.NotEqual(0, body.velocity.x);
		Assert.InRange(body.angularVelocity, -200 * 0.02f, 200 * 0.02f);
		Assert.NotEqual(0, body.angularVelocity);
		Input.pressed.Add("Fire1");
		// A frame with no physics step still leads to a second launch, so the press is not lost
		// and y velocity doubles to 60.
		Engine.Step(1, 0);
		Engine.Step();
		Assert.Equal(2 * 1500 * 0.02f, body.velocity.y, 3);
	}

	[Fact]
	public void RotatorTurnsFasterWithTheScore() {
		Scene.gameManager.score = 25;
		// After one frame at score 25, the next frame turns the rotator by 32.5 × 0.02 = 0.65
		// degrees.
		Engine.Step();
		float angle = Scene.rotator.transform.eulerAngles.z;
		Engine.Step();
		Assert.Equal(32.5f, Scene.rotator.speed, 3);
		Assert.Equal(angle + 32.5f * 0.02f, Scene.rotator.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void RotatorSpeedIsCappedAndItStopsOnMenuHitAndInstructions() {
		Scene.gameManager.score = 10000;
		Engine.Step();
		Assert.Equal(50, Scene.rotator.speed);
		// Each flag is set alone and cleared before the next, so each is shown to stop the rotator
		// by itself.
		Action<bool>[] stops = { on => Scene.gameManager.onMenu = on, on => Scene.gameManager.isHit = on, on => Scene.gameManager.onInstructions = on };
		foreach (Action<bool> stop in stops) {
			stop(true);
			float angle = Scene.rotator.transform.eulerAngles.z;
			Engine.Step();
			Assert.Equal(angle, Scene.rotator.transform.eulerAngles.z);
			stop(false);
		}
	}

	[Fact]
	public void RowPlacesItsBoxesAroundTheGap() {
		// With gap 6 and boxes 4 wide, centres at ±5 put the inner edges at ±3, which is 6 apart.
		Assert.Equal(-5, Scene.row.left.position.x);
		Assert.Equal(5, Scene.row.right.position.x);
	}

	[Fact]
	public void RowsWidenDownwardMoveDownAndTheLowestComesBackOnTopForAPoint() {
		Transform[] rows = Engine.Active<MoveDown>().Select(m => m.transform).OrderByDescending(t => t.position.y).ToArray();
		float[] gaps = rows.Select(t => t.Find("BoxR").localPosition.x - t.Find("BoxL").localPosition.x).ToArray();
		Assert.Equal(10, gaps[0]);
		Assert.All(gaps.Zip(gaps.Skip(1)), pair => Assert.True(pair.Second > pair.First));
		Transform lowest = rows.Last();
		Engine.Step();
		// The lowest row starts at -8, so moving to -8.16 in one frame means 0.16 a frame, or 8
		// units a second.
		Assert.Equal(-8.16f, lowest.position.y, 3);
		Engine.Step(12);
		Assert.Equal(1, Scene.gameManager.score);
		// Eleven more frames give -9.92, still above the bottom of -10. The twelfth gives -10.08,
		// so the row is retiled 20 higher, at 9.92.
		Assert.Equal(-10.08f + 20, lowest.position.y, 3);
		Assert.Equal(-5, lowest.Find("BoxL").localPosition.x);
	}

	[Fact]
	public void RetiledRowsStartStraightThenSlideAndRun() {
		Transform row = Engine.Active<MoveDown>()[0].transform;
		Func<float[]> retile = () => {
			Scene.rowCreator.RetileRow(row);
			return new[] { row.Find("BoxL").localPosition.x, row.Find("BoxR").localPosition.x };
		};
		for (int n = 0; n < 5; n++) {
			Assert.Equal(new float[] { -5, 5 }, retile());
		}
		// Seeded so that the runs below go both ways.
		UnityEngine.Random.InitState(1);
		float[] last = { -5, 5 };
		float[] slide = retile();
		for (int run = 0; run < 4; run++) {
			// A slide moves exactly one box and holds for two more rows. The next row then returns
			// to a gap of 10, sharing a box position with the slide.
			Assert.True(slide[0] == last[0] ^ slide[1] == last[1]);
			Assert.Equal(slide, retile());
			Assert.Equal(slide, retile());
			float[] caught = retile();
			Assert.Equal(10, caught[1] - caught[0], 3);
			Assert.True(caught[0] == slide[0] || caught[1] == slide[1]);
			int straight = 0;
			// Straight rows then repeat three to five times; the cap of 10 ends the loop if they
			// never change.
			while ((slide = retile()).SequenceEqual(caught) && straight < 10) {
				straight++;
			}
			Assert.InRange(straight, 3, 5);
			last = caught;
		}
	}

	[Fact]
	public void RestartZeroesTheScoreAndBringsBackOnlyTheInitialRows() {
		Engine.Step(40);
		Scene.gameManager.isHit = true;
		Scene.gameManager.Restart();
		Assert.Equal(0, Scene.gameManager.score);
		Assert.False(Scene.gameManager.isHit);
		float[] heights = Engine.Active<MoveDown>().Select(m => m.transform.position.y).OrderBy(y => y).ToArray();
		// Restart leaves exactly ten active rows, 2 apart from -8 to 10, whatever forty frames did
		// to them.
		Assert.Equal(new float[] { -8, -6, -4, -2, 0, 2, 4, 6, 8, 10 }, heights);
	}

	[Fact]
	public void SpawnReactivatesTheTyreOrPotatoAndSetsItJumping() {
		Transform tyre = Spawn(Scene.obstaclePrefab, 0, 0).Find("Bouncing_Tyre");
		tyre.gameObject.SetActive(false);
		PoolManager.Pools["Trampolines"].DespawnAll();
		// The pool hands back the same despawned copy, so a tyre seen active again shows the spawn
		// reactivated it.
		Spawn(Scene.obstaclePrefab, 0, 0);
		Assert.True(tyre.gameObject.activeSelf);
		Assert.True(tyre.GetComponent<Animator>().GetBool("Jumping"));
		Assert.True(Spawn(Scene.potatoPrefab, 0, 0).Find("Potato_Static").GetComponent<Animator>().GetBool("Jumping"));
	}

	[Fact]
	public void AnimationEventsPlayTheJumpSoundsAtThePotato() {
		GameObject potato = Spawn(Scene.potatoPrefab, 6, 0).Find("Potato_Static").gameObject;
		potato.SendMessage("Bounce");
		potato.SendMessage("AtTop");
		// Potato_Static sits at its parent's origin, so both sounds play at the spawn point (6, 0,
		// 0).
		Assert.Equal("MasterAudio: Bounce at (6.00, 0.00, 0.00)\nMasterAudio: Wheee at (6.00, 0.00, 0.00)\n", Take());
	}

	[Fact]
	public void TractorBeamPullsThePotatoBelowItUp() {
		Transform potato = Spawn(Scene.potatoPrefab, 6, 0);
		Spawn(Scene.beamPrefab, 6, 5);
		Assert.Contains("TractorBeam: OnSpawn", Take());
		Engine.Step(10);
		// Ten frames each raise the potato by 0.1 × 0.02, to y = 0.02.
		Assert.Equal(10 * 0.1f * 0.02f, potato.position.y, 4);
		Assert.Contains("DrawRay from (6.00, 5.00, 0.00) by (-0.00, -10.00, 0.00)", Take());
	}

	[Fact]
	public void EachPressOfKWritesTheNextScreenshot() {
		string folder = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(folder, "Screenshots"));
		Application.dataPath = Path.Combine(folder, "Assets");
		for (int n = 0; n < 2; n++) {
			Input.pressed.Add("k");
			Engine.Step(2);
			// Files are numbered from 0. The eight bytes at offset 16 follow the PNG signature and
			// the IHDR chunk's length and type.
			byte[] png = File.ReadAllBytes(Path.Combine(folder, "Screenshots", "Android_1080x1920-" + n + ".png"));
			// Width 1080 and height 1920 in the PNG header.
			Assert.Equal(new byte[] { 0, 0, 4, 56, 0, 0, 7, 128 }, png.Skip(16).Take(8));
		}
	}

	static string[] Achievements(string text) {
		// The stub logs each unlock as "Google Play: achievement achievement_X", so this captures
		// X; "Google Play: achievements" from the UI call never matches.
		return Regex.Matches(text, "achievement achievement_(\\w+)").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void SignedInScoresOpenTheUIsAndReportTheScoreWithItsAchievements() {
		Scene.scores.ShowHighScores();
		Scene.scores.ShowAchievements();
		Scene.scores.ReportScore(1000);
		string shown = Take();
		Assert.Contains("leaderboard leaderboard_high_score", shown);
		Assert.Contains("Google Play: achievements", shown);
		Assert.Contains("score 1000 to leaderboard_high_score", shown);
		Assert.Equal(new[] { "noob", "novice", "good" }, Achievements(shown));
	}

	[Fact]
	public void EveryThresholdReachedIsReportedAndNothingWhileSignedOut() {
		Scene.scores.ReportScore(10000);
		Assert.Equal(new[] { "noob", "novice", "good", "pro", "elite" }, Achievements(Take()));
		// After the connection raises its disconnect event, none of the three calls print
		// anything.
		Singletone<GooglePlayConnection>.instance.dispatch("player_disconnected");
		Scene.scores.ShowHighScores();
		Scene.scores.ShowAchievements();
		Scene.scores.ReportScore(10000);
		Assert.Equal("", Take());
	}

	[Fact]
	public void ShareButtonsSendTheScoreAndFacebookPausesWhileItHasTheFocus() {
		Scene.gameManager.score = 7;
		Scene.social.ShareEmail();
		Assert.Contains("OpenURL mailto:?subject=New Wall Hopper Score&body=" + Message, Take());
		Scene.social.ShareText();
		Assert.Contains("OpenURL sms:?body=" + Message, Take());
		Scene.social.ShareGeneral();
		Assert.Contains("Share: New Wall Hopper Score: " + Message, Take());
		bool paused = false;
		// The listener runs while Facebook holds the focus and finds the time scale at 0; after
		// sign-in the scale is back at 1.
		Singletone<SPFacebook>.instance.addEventListener("authentication_succeeded", () => { paused = Time.timeScale == 0; });
		Scene.social.ShareFacebook();
		Assert.True(paused);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("Facebook: post New Wall Hopper score: I got a score of 7 on Wall Hopper.  Beat that! https://play.google.com/store/apps/details?id=com.example.wallhopper", Take());
	}

	[Fact]
	public void TwitterSignsInBeforeTweetingAndNothingIsSharedWhileAnAdShows() {
		Scene.gameManager.score = 7;
		// The first call only signs in; the tweet comes with the second.
		Scene.social.ShareTwitter();
		Assert.DoesNotContain("tweet", Take());
		Scene.social.ShareTwitter();
		Assert.Contains("Twitter: tweet " + Message, Take());
		// With an ad showing, every share type prints nothing, not even a sign-in.
		Chartboost.CBBinding.impressionShowing = true;
		foreach (SocialShareType type in Enum.GetValues<SocialShareType>()) {
			Scene.social.Share(type);
		}
		Assert.Equal("", Take());
	}
}
