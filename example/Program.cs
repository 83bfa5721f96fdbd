// The project's start. It does the part of Unity and PlayMaker: it builds a small level, sets each
// action's fields as a user would in PlayMaker's editor, then steps six seconds at 60 frames a second,
// feeding Time and Input, updating the FSMs and sending Start and FixedUpdate, as the engine does.
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

public static class Program
{
	private const int GroundLayer = 8;

	public static void Main()
	{
		// A floor from x -6 (a ledge) to 10, its top at y 0, and a wall on its right end.
		MakeBox("Floor", new Vector3(2f, -0.5f, 0f), new Vector2(16f, 1f)).layer = GroundLayer;
		MakeBox("Wall", new Vector3(9.5f, 1.5f, 0f), new Vector2(1f, 3f)).layer = GroundLayer;

		GameObject player = MakeBox("Player", new Vector3(-4f, 1.5f, 0f), new Vector2(1f, 1f));
		player.AddComponent<ActionController2D>().collisionMask = 1 << GroundLayer;
		GameObject sprites = new GameObject("Sprites");
		sprites.transform.parent = player.transform;
		GameObject gun = new GameObject("Gun");
		gun.transform.parent = player.transform;
		gun.transform.localPosition = new Vector3(0.3f, 0.1f, 0f);

		PlayerControl control = new PlayerControl();
		control.Reset();
		control.playerSprites = sprites;
		control.doubleJump = true;
		FsmBool isGrounded = new FsmBool();
		control.isGrounded = isGrounded;
		FreeAim aim = new FreeAim();
		aim.Reset();
		aim.gameObject = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = gun };
		Fsm playerFsm = new Fsm(player);
		playerFsm.AddState("Play", control, aim);

		GameObject enemy = MakeBox("Enemy", new Vector3(1f, 1.5f, 0f), new Vector2(1f, 1f));
		enemy.AddComponent<ActionController2D>().collisionMask = 1 << GroundLayer;
		Fsm enemyFsm = new Fsm(enemy);
		enemyFsm.AddState("Patrol Right", MakePatrol(1f));
		enemyFsm.AddState("Patrol Left", MakePatrol(-1f));
		enemyFsm.AddTransition("Patrol Right", "switch direction", "Patrol Left");
		enemyFsm.AddTransition("Patrol Left", "switch direction", "Patrol Right");

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.transform.position = new Vector3(0f, 0f, -10f);
		mainCamera.AddComponent<Camera>();
		SmartCamera smartCamera = mainCamera.AddComponent<SmartCamera>();
		smartCamera.target = player;
		smartCamera.wiggleX = 0.5f;
		smartCamera.wiggleY = 1f;
		smartCamera.smoothing = 0.3f;

		// Start reaches every component before the first frame, and the FSMs enter their start states.
		foreach (GameObject go in GameObject.sceneObjects.ToArray())
		{
			go.SendMessage("Start");
		}
		playerFsm.Start("Play");
		enemyFsm.Start("Patrol Right");

		// The mouse rests up and to the right of the screen's centre.
		Input.mousePosition = new Vector3(600f, 400f, 0f);
		Time.deltaTime = 1f / 60f;
		for (int frame = 1; frame <= 360; frame++)
		{
			Time.frameCount = frame;
			// Run right from 1 s to 2.5 s, jump at 1.5 s and jump again in the air at 2 s.
			Input.SetAxis("Horizontal", frame > 60 && frame <= 150 ? 1f : 0f);
			Input.SetButton("Jump", (frame >= 90 && frame < 96) || (frame >= 120 && frame < 126));
			playerFsm.Update();
			enemyFsm.Update();
			mainCamera.SendMessage("FixedUpdate");
			if (frame % 30 == 0)
			{
				Console.WriteLine("frame {0,3}  player {1} grounded {2,-5}  gun z {3,6:F1}  enemy {4} {5,-12}  camera {6}",
					frame, player.transform.position, isGrounded.Value, gun.transform.localEulerAngles.z,
					enemy.transform.position, enemyFsm.ActiveStateName, mainCamera.transform.position);
			}
		}
	}

	private static GameObject MakeBox(string name, Vector3 position, Vector2 size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		box.AddComponent<BoxCollider2D>().size = size;
		return box;
	}

	// Walks along directionX and turns on the "switch direction" event, with the ground ray pointing
	// ahead and down.
	private static EnemyPatrolAI MakePatrol(float directionX)
	{
		EnemyPatrolAI patrol = new EnemyPatrolAI();
		patrol.Reset();
		patrol.DirectionX = directionX;
		patrol.direction = new Vector2(directionX, -1f);
		patrol.distance = 1f;
		patrol.layerMask = new FsmInt[] { GroundLayer };
		patrol.switchDirectionEvent = new FsmEvent("switch direction");
		return patrol;
	}
}
