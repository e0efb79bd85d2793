// The start: Unity's part. It loads the scene, then runs frames with scripted input and the presses
// that the UI's buttons make; the log shows each job.
using PathologicalGames;
using UnityEngine;

Scene.Build();
// The first frame calls every Start, so the scripts are set up before any input arrives.
Engine.Step();

Debug.Log("== Drag: Fire1 held over the touch area");
Input.held.Add("Fire1");
// One pixel is 2 × 10 / 1920 world units. So x 810 lies (810 − 540) × 20/1920 = 2.8125 right of
// centre, and y 960 is at the centre.
Input.mousePosition = new Vector3(810, 960, 0);
Engine.Step();
// Held buttons stay until they are cleared; the engine clears only the pressed ones after each
// frame.
Input.held.Clear();

Debug.Log("== Launch: a tap");
Input.pressed.Add("Fire1");
Engine.Step(2);
Rigidbody2D body = Scene.player.GetComponent<Rigidbody2D>();
Debug.Log("Player velocity " + body.velocity + ", spin " + body.angularVelocity);

Debug.Log("== Row gap");
Debug.Log("Left box at " + Scene.row.left.position + ", right box at " + Scene.row.right.position);

Debug.Log("== Endless rows: two seconds of play");
Engine.Step(100);
Debug.Log("Score " + Scene.gameManager.score + ", rotator speed " + Scene.rotator.speed + ", angle " + Scene.rotator.transform.eulerAngles.z);

Debug.Log("== Trampolines spawned from a pool");
SpawnPool trampolines = PoolManager.Pools["Trampolines"];
Transform tyre = trampolines.Spawn(Scene.obstaclePrefab, new Vector3(-6, 0, 0), Quaternion.identity);
Transform potato = trampolines.Spawn(Scene.potatoPrefab, new Vector3(6, 0, 0), Quaternion.identity);
trampolines.Spawn(Scene.beamPrefab, new Vector3(6, 5, 0), Quaternion.identity);
Transform potatoStatic = potato.Find("Potato_Static");
Debug.Log("Tyre jumping " + tyre.Find("Bouncing_Tyre").GetComponent<Animator>().GetBool("Jumping") + ", potato jumping " + potatoStatic.GetComponent<Animator>().GetBool("Jumping"));

Debug.Log("== Jump sounds: the animation's events");
potatoStatic.gameObject.SendMessage("Bounce");
potatoStatic.gameObject.SendMessage("AtTop");

Debug.Log("== Tractor beam above the potato, three frames");
Engine.Step(3);
Debug.Log("Potato pulled up to y " + potato.position.y);

Debug.Log("== Screenshot: k pressed");
Input.pressed.Add("k");
Engine.Step(2);

Debug.Log("== Scores");
Scene.scores.ShowHighScores();
Scene.scores.ShowAchievements();
Scene.scores.ReportScore(Scene.gameManager.score);

Debug.Log("== Share buttons");
Scene.social.ShareTwitter();
// Twice, because the first tap only signs in to Twitter and the second tweets.
Scene.social.ShareTwitter();
Scene.social.ShareFacebook();
Scene.social.ShareEmail();
Scene.social.ShareText();
Scene.social.ShareGeneral();

Debug.Log("== Restart");
Scene.gameManager.Restart();
Debug.Log("Score " + Scene.gameManager.score + ", active rows " + Engine.Active<MoveDown>().Count);
