// Stand-in of the Unity engine's value types and static services (time, touch input, screen,
// saved preferences, scene loading, random numbers, raycasts), with only the members that the
// scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// Rotates v by the quaternion: v + 2w(q x v) + 2q x (q x v).
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color(1, 0, 0);
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		// The int overload leaves max out; the float overload can return both bounds.
		public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * (random.Next() / (float)(int.MaxValue - 1));
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 in this stub and read-only. In Unity it is the project's physics step,
		/// 0.02 by default, and can be set.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
	}

	// A touch screen: the host touches, moves and lifts one finger.
	public static class Input {
		static bool held, pressed;
		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// Only button 0 is known to this stub. Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
		public static bool GetMouseButton(int button) => button == 0 && held;

		public static void Touch(float x, float y) {
			pressed |= !held;
			held = true;
			mousePosition = new Vector3(x, y, 0);
		}

		public static void Release() {
			held = false;
		}

		internal static void EndFrame() {
			pressed = false;
		}
	}

	public static class Screen {
		/// <summary>
		/// A settable field fixed at 1920 here. In Unity it is read-only and gives the real
		/// screen's height in pixels.
		/// </summary>
		public static int height = 1920;
	}

	// Kept in memory and written to a file on Save, so a later start reads what an earlier one saved.
	public static class PlayerPrefs {
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
		static Dictionary<string, string> values;
		static Dictionary<string, string> Values => values ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? int.Parse(value) : 0;
		public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : string.Empty;

		public static void SetInt(string key, int value) {
			Values[key] = value.ToString();
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
		}

		public static void Save() {
			File.WriteAllText(file, JsonSerializer.Serialize(Values));
		}

		public static void DeleteAll() {
			Values.Clear();
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) {
			Engine.LoadLevel(index);
		}
	}

	public static class Debug {
		/// <summary>
		/// Draws nothing here. In Unity it draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		}
	}

	public struct RaycastHit {
		public Transform transform { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics {
		// The nearest box collider of an active object along the ray within maxDistance; a box
		// that holds the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			var length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			float[] from = { origin.x, origin.y, origin.z }, way = { direction.x / length, direction.y / length, direction.z / length };
			foreach (var box in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>())) {
				var centre = box.transform.position;
				// The box is axis-aligned at the object's position, sized by lossy scale. This
				// stub ignores rotation and the collider's centre, whereas a Unity BoxCollider
				// turns with its transform and is offset by its center.
				var half = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
				float[] low = { centre.x - Math.Abs(half.x), centre.y - Math.Abs(half.y), centre.z - Math.Abs(half.z) };
				float[] high = { centre.x + Math.Abs(half.x), centre.y + Math.Abs(half.y), centre.z + Math.Abs(half.z) };
				float near = 0, far = maxDistance;
				var inside = true;
				for (int axis = 0; axis < 3 && near <= far; axis++) {
					inside &= from[axis] >= low[axis] && from[axis] <= high[axis];
					if (way[axis] == 0) {
						if (from[axis] < low[axis] || from[axis] > high[axis])
							far = -1;
						continue;
					}
					var enter = (low[axis] - from[axis]) / way[axis];
					var exit = (high[axis] - from[axis]) / way[axis];
					near = Math.Max(near, Math.Min(enter, exit));
					far = Math.Min(far, Math.Max(enter, exit));
				}
				if (!inside && near <= far && (hitInfo.transform == null || near < hitInfo.distance))
					hitInfo = new RaycastHit { transform = box.transform, distance = near };
			}
			return hitInfo.transform != null;
		}
	}
}
