// Stand-in for the UnityEngine engine, which cannot be had here. It holds only the members that the
// project's code calls and the few setters that a host (the example or the tests) needs to feed
// them: the host sets Time and Input each frame and calls Start and FixedUpdate through SendMessage.
// There is no renderer; Physics2D knows only the BoxCollider2D boxes of the scene's objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		public Vector2 normalized
		{
			get
			{
				float length = Mathf.Sqrt(this.x * this.x + this.y * this.y);
				return length > 1E-05f ? new Vector2(this.x / length, this.y / length) : zero;
			}
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2})", this.x, this.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		// Each axis follows its own critically damped spring toward target.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return new Vector3(
				Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
				Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
				Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Rad2Deg = (float)(180.0 / Math.PI);
		public const float Deg2Rad = (float)(Math.PI / 180.0);

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Sign(float f)
		{
			return f >= 0f ? 1f : -1f;
		}

		public static float Min(float a, float b)
		{
			return Math.Min(a, b);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		// One Time.deltaTime step of a critically damped spring of natural frequency 2 / smoothTime,
		// solved exactly, so current reaches target in about smoothTime without overshooting from rest.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float omega = 2f / Math.Max(0.0001f, smoothTime);
			float offset = current - target;
			float t = Time.deltaTime;
			float decay = (float)Math.Exp(-omega * t);
			float k = currentVelocity + omega * offset;
			currentVelocity = (currentVelocity - omega * k * t) * decay;
			return target + (offset + k * t) * decay;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color yellow
		{
			get { return new Color(1f, 1f, 0f, 1f); }
		}
	}

	public enum Space
	{
		World,
		Self
	}

	// The host sets both before each frame.
	public static class Time
	{
		public static float deltaTime;
		public static int frameCount;
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		// Points are drawn uniformly from the square (cube) and kept only inside the circle (ball).
		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 p;
				do
				{
					p = new Vector2(Next(), Next());
				}
				while (p.x * p.x + p.y * p.y > 1f);
				return p;
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do
				{
					p = new Vector3(Next(), Next(), Next());
				}
				while (p.x * p.x + p.y * p.y + p.z * p.z > 1f);
				return p;
			}
		}

		private static float Next()
		{
			return (float)(generator.NextDouble() * 2.0 - 1.0);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		// There is no renderer: nothing is drawn.
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	// Axes, buttons and the mouse are what the host last set. A button is down only in the frame
	// (Time.frameCount) in which the host pressed it, and up only in the frame it released it.
	public static class Input
	{
		public static Vector3 mousePosition;

		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		private static readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();
		private static readonly Dictionary<string, int> upFrames = new Dictionary<string, int>();

		public static float GetAxis(string axisName)
		{
			return GetAxisRaw(axisName);
		}

		public static float GetAxisRaw(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton(string buttonName)
		{
			bool held;
			buttons.TryGetValue(buttonName, out held);
			return held;
		}

		public static bool GetButtonDown(string buttonName)
		{
			int frame;
			return downFrames.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
		}

		public static bool GetButtonUp(string buttonName)
		{
			int frame;
			return upFrames.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
		}

		public static void ResetInputAxes()
		{
			axes.Clear();
			buttons.Clear();
			downFrames.Clear();
			upFrames.Clear();
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void SetButton(string buttonName, bool pressed)
		{
			if (pressed != GetButton(buttonName))
			{
				buttons[buttonName] = pressed;
				(pressed ? downFrames : upFrames)[buttonName] = Time.frameCount;
			}
		}
	}

	public class GameObject
	{
		// The scene: every GameObject made joins it; the host may empty it.
		public static readonly List<GameObject> sceneObjects = new List<GameObject>();

		public string name;
		public int layer;
		public readonly Transform transform;
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			this.transform = new Transform();
			this.transform.gameObject = this;
			sceneObjects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			this.components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in this.components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		// Calls the method of that name, public or not, on each component that has one.
		public void SendMessage(string methodName)
		{
			foreach (Component component in this.components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(component, null);
				}
			}
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return this.gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	// Position is relative to parent, which only offsets it: a parent's rotation and scale are not applied.
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
			set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
		}

		// Rotates by the Euler angles: z first, then x, then y.
		public Vector3 TransformDirection(Vector3 direction)
		{
			Rotate(ref direction.x, ref direction.y, this.localEulerAngles.z);
			Rotate(ref direction.y, ref direction.z, this.localEulerAngles.x);
			Rotate(ref direction.z, ref direction.x, this.localEulerAngles.y);
			return direction;
		}

		// Turns the (a, b) plane by degrees, from a toward b.
		private static void Rotate(ref float a, ref float b, float degrees)
		{
			double radians = degrees * Mathf.Deg2Rad;
			float cos = (float)Math.Cos(radians);
			float sin = (float)Math.Sin(radians);
			float turned = a * cos - b * sin;
			b = a * sin + b * cos;
			a = turned;
		}
	}

	// An orthographic camera looking down +z, unrotated; the screen is pixelWidth by pixelHeight.
	public class Camera : Component
	{
		public float orthographicSize = 5f;
		public int pixelWidth = 800;
		public int pixelHeight = 600;

		// The first camera among the scene's objects.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.sceneObjects)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null)
					{
						return camera;
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = position - this.transform.position;
			float pixelsPerUnit = this.pixelHeight / (2f * this.orthographicSize);
			return new Vector3(this.pixelWidth * 0.5f + offset.x * pixelsPerUnit, this.pixelHeight * 0.5f + offset.y * pixelsPerUnit, offset.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * this.orthographicSize / this.pixelHeight;
			return this.transform.position + new Vector3((position.x - this.pixelWidth * 0.5f) * unitsPerPixel, (position.y - this.pixelHeight * 0.5f) * unitsPerPixel, position.z);
		}
	}

	public class BoxCollider2D : Component
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}
	}

	public struct RaycastHit2D
	{
		public BoxCollider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Raycast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
		}

		// The nearest box along the ray within distance, on a layer in layerMask and with its object's z
		// between minDepth and maxDepth. A box that holds the origin is not hit.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			Vector2 dir = direction.normalized;
			RaycastHit2D nearest = new RaycastHit2D();
			nearest.distance = distance;
			foreach (GameObject go in GameObject.sceneObjects)
			{
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				float depth = go.transform.position.z;
				if (box == null || (layerMask & (1 << go.layer)) == 0 || depth < minDepth || depth > maxDepth)
				{
					continue;
				}
				Vector2 center = (Vector2)go.transform.position + box.offset;
				float enter = float.NegativeInfinity;
				float exit = float.PositiveInfinity;
				Vector2 normal = Vector2.zero;
				bool parallelOutside = false;
				// Where the ray enters and leaves the box's x slab, then its y slab.
				for (int axis = 0; axis < 2; axis++)
				{
					float o = axis == 0 ? origin.x - center.x : origin.y - center.y;
					float d = axis == 0 ? dir.x : dir.y;
					float half = (axis == 0 ? box.size.x : box.size.y) * 0.5f;
					if (d == 0f)
					{
						parallelOutside |= Math.Abs(o) > half;
						continue;
					}
					float near = (-Mathf.Sign(d) * half - o) / d;
					if (near > enter)
					{
						enter = near;
						normal = axis == 0 ? new Vector2(-Mathf.Sign(d), 0f) : new Vector2(0f, -Mathf.Sign(d));
					}
					exit = Math.Min(exit, (Mathf.Sign(d) * half - o) / d);
				}
				if (parallelOutside || enter > exit || enter <= 0f || enter > nearest.distance)
				{
					continue;
				}
				nearest.collider = box;
				nearest.point = origin + dir * enter;
				nearest.normal = normal;
				nearest.distance = enter;
			}
			if (nearest.collider == null)
			{
				nearest.distance = 0f;
			}
			return nearest;
		}
	}
}
