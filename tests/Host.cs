using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// The stand-ins hold static state, so the tests run one at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest
{
	public const int GroundLayer = 8;

	protected HostTest()
	{
		GameObject.sceneObjects.Clear();
		Input.ResetInputAxes();
		Input.mousePosition = Vector3.zero;
		Time.frameCount = 1;
		Time.deltaTime = 1f / 60f;
	}

	// Starts every component, then enters the action's state; each name in eventStates is an empty
	// state that the event of that name leads to.
	protected static Fsm Enter(GameObject owner, FsmStateAction action, params string[] eventStates)
	{
		foreach (GameObject go in GameObject.sceneObjects.ToArray())
		{
			go.SendMessage("Start");
		}
		Fsm fsm = new Fsm(owner);
		fsm.AddState("State", action);
		foreach (string name in eventStates)
		{
			fsm.AddState(name);
			fsm.AddTransition("State", name, name);
		}
		fsm.Start("State");
		return fsm;
	}

	// Updates the FSM; inputs set before a step belong to its frame.
	protected static void Step(Fsm fsm, int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			fsm.Update();
			Time.frameCount++;
		}
	}

	protected static GameObject Box(string name, float x, float y, float width, float height, int layer = GroundLayer)
	{
		GameObject box = new GameObject(name);
		box.layer = layer;
		box.transform.position = new Vector3(x, y, 0f);
		box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return box;
	}

	// A one-unit box that the ground layer blocks, standing at (x, y).
	protected static GameObject Mover(float x, float y)
	{
		GameObject mover = Box("Mover", x, y, 1f, 1f, 0);
		mover.AddComponent<ActionController2D>().collisionMask = 1 << GroundLayer;
		return mover;
	}

	// The main camera at (0, 0, -10): 800 by 600 pixels, 60 to a unit, (400, 300) on the origin.
	protected static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.transform.position = new Vector3(0f, 0f, -10f);
		return go.AddComponent<Camera>();
	}

	protected static FsmOwnerDefault Target(GameObject go)
	{
		return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
	}
}
