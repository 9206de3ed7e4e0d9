// Stand-in for the Unity engine: what the scripts call, plus the host's side (the scene, a frame's
// input, messages called on behaviours).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Only a null check; Unity's also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
	}

	public class GameObject : Object
	{
		public static List<GameObject> scene = new List<GameObject>();
		public string tag;
		public int layer;
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A tag that isn't defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return scene.Where(g => g.activeSelf && g.tag == tag).ToArray(); }

		public void SendMessage(string message, bool all, params object[] args)
		{
			if (!activeSelf) return;
			foreach (Behaviour b in components.OfType<Behaviour>().Where(b => all || b.enabled).ToList())
			{
				b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
			}
		}

		public static void Broadcast(string message, bool all, params object[] args)
		{
			foreach (GameObject g in scene.ToList()) g.SendMessage(message, all, args);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component { public Vector3 position, forward; }
	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }
	public class Texture : Object { }

	public class Collider : Component
	{
		public Vector3 center, size;
		/// <summary>
		/// Position plus center only; Unity's bounds also follow rotation and scale.
		/// </summary>
		public Bounds bounds { get { return new Bounds { center = transform.position + center, extents = size * 0.5f }; } }
	}

	public struct Bounds { public Vector3 center, extents; }

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 up = new Vector3(0, 1, 0);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public struct Quaternion { public static Quaternion identity; }
	public struct Color { public static Color red; }
	public struct Rect { public Rect(float x, float y, float width, float height) { } }
	public struct RaycastHit { public Transform transform; public float distance; }
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public struct Ray { public Vector3 origin, direction; }

	// Rays straight up or down, through active boxes that they don't start in.
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = -1)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject g in GameObject.scene.Where(g => g.activeSelf && (layerMask >> g.layer & 1) == 1))
			{
				Collider c = g.GetComponent<Collider>();
				if (c == null) continue;
				Bounds b = c.bounds;
				float distance = (b.center.y - origin.y) * Math.Sign(direction.y) - b.extents.y;
				if (Math.Abs(origin.x - b.center.x) < b.extents.x && Math.Abs(origin.z - b.center.z) < b.extents.z && distance > 0 && distance <= maxDistance)
				{
					hits.Add(new RaycastHit { transform = g.transform, distance = distance });
				}
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = RaycastAll(ray.origin, ray.direction, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
			return hit.transform != null;
		}
	}

	// High above the scene, looking straight down: screen x and y are world x and z.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Ray ScreenPointToRay(Vector3 point) { return new Ray { origin = new Vector3(point.x, 100, point.y), direction = Vector3.up * -1 }; }
	}

	public enum KeyCode { None, Alpha1, Alpha2, Alpha3, Z, Mouse0, Mouse1 }
	public enum CursorLockMode { None, Locked }
	public static class Cursor { public static CursorLockMode lockState; }
	public static class Time { public static float deltaTime; }

	public static class Input
	{
		public static KeyCode key;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) { return key == KeyCode.Mouse0 + button; }
		/// <summary>
		/// GetKey and GetKeyDown both match only this frame's one key; in Unity GetKey stays true
		/// while held and GetKeyDown only in the press frame.
		/// </summary>
		public static bool GetKey(KeyCode k) { return key == k; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float MoveTowards(float from, float to, float step) { return Math.Abs(to - from) <= step ? to : from + Math.Sign(to - from) * step; }
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class GUI
	{
		/// <summary>
		/// Prints the text; Unity draws it on screen.
		/// </summary>
		public static void Label(Rect position, string text) { Console.WriteLine(text); }
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
