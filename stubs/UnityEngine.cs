// Stand-in of the Unity engine's object model and player loop, for building and running the
// scripts in src/ outside the engine. It draws nothing; scene loading, frames, coroutines,
// Instantiate and transforms are done for real. Engine is the host's side: the example or a
// test registers scenes and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// Clones original's object with its children and components; references to objects inside
		// the original point at the clone's copies.
		public static T Instantiate<T>(T original, Transform parent = null, bool instantiateInWorldSpace = false) where T : Object {
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Clone(source, parent, map);
			copy.name = source.name + "(Clone)";
			if (instantiateInWorldSpace)
				copy.transform.position = source.transform.position;
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
						foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							field.SetValue(pair.Value, Remap(field.GetValue(from), map));
			Engine.Awaken(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name) { tag = source.tag, self = source.self };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (var component in source.components.Skip(1))
				map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
			foreach (var child in source.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object inside && map.TryGetValue(inside, out var copy))
				return copy;
			if (value is Array array) {
				var clone = (Array)array.Clone();
				for (int i = 0; i < clone.Length; i++)
					clone.SetValue(Remap(clone.GetValue(i), map), i);
				return clone;
			}
			return value;
		}

		// Removes the object (with its children) or the component at the end of the frame.
		public static void Destroy(Object obj) {
			Engine.doomed.Add(obj);
		}
	}

	public class Component : Object {
		internal GameObject owner;
		internal bool awake, running;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// Runs the routine at once up to its first yield; the frames resume it after Update.
		public Coroutine StartCoroutine(IEnumerator routine) {
			var coroutine = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public static void print(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		public string tag = "Untagged";

		public GameObject(string name = "GameObject") {
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public bool active {
			get => activeInHierarchy;
			set => SetActive(value);
		}

		internal T Attach<T>(T component) where T : Component {
			component.owner = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = Attach(new T());
			Engine.Awaken(this);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) {
			self = value;
			if (value)
				Engine.Awaken(this);
			else
				Engine.StopInactive();
		}

		// Only an object that is active in the hierarchy is found.
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);

		// Children move with their parent: world position = parent position + parent scale x local.
		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			set {
				if (parentTransform == null)
					localPosition = value;
				else {
					var scale = parentTransform.lossyScale;
					var offset = value - parentTransform.position;
					localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
				}
			}
		}

		public Transform parent {
			get => parentTransform;
			set => SetParent(value, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			var world = position;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
				position = world;
		}

		public Transform GetChild(int index) => children[index];
		public int childCount => children.Count;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal int steppedIn;
		object waitingOn;
		float until;

		internal bool Ready => waitingOn is WaitForSeconds ? Time.time >= until : !(waitingOn is Coroutine inner) || inner.done;

		internal void Step() {
			steppedIn = Engine.frameCount;
			if (!routine.MoveNext()) {
				done = true;
				Engine.coroutines.Remove(this);
				return;
			}
			waitingOn = routine.Current;
			if (waitingOn is WaitForSeconds wait)
				until = Time.time + wait.seconds;
		}
	}

	public static class Engine {
		// Scene n is built by scenes[n]: it creates the objects and sets their fields, as a scene file would.
		public static readonly List<Action> scenes = new List<Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static int frameCount;
		static bool loading, inFrame;
		static int pendingLevel = -1;

		// Clears the scene and builds scene n, then wakes its active components. Inside a frame
		// the load waits for the frame's end.
		internal static void LoadLevel(int index) {
			if (inFrame) {
				pendingLevel = index;
				return;
			}
			foreach (var o in objects)
				o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			loading = true;
			Application.loadedLevel = index;
			scenes[index]();
			loading = false;
			foreach (var o in objects.ToArray())
				if (o.transform.parent == null)
					Awaken(o);
		}

		// Awake, once, on each component of an active object in the hierarchy.
		internal static void Awaken(GameObject root) {
			if (loading || !root.activeInHierarchy)
				return;
			foreach (var component in root.components.ToArray())
				if (!component.awake) {
					component.awake = true;
					Send(component, "Awake");
				}
			foreach (var child in root.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		// A coroutine stops when its behaviour's object is deactivated or destroyed.
		internal static void StopInactive() {
			coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy || c.owner.destroyed);
		}

		static void Send(Component component, string message) {
			if (component is MonoBehaviour)
				component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
		}

		static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		static bool Live(MonoBehaviour behaviour) => behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

		// One frame: Start before a behaviour's first Update, Update, then coroutines, then Destroy.
		public static void Frame(float deltaTime) {
			inFrame = true;
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			try {
				foreach (var behaviour in Behaviours())
					if (!behaviour.running && Live(behaviour)) {
						behaviour.running = true;
						Send(behaviour, "Start");
					}
				foreach (var behaviour in Behaviours())
					if (behaviour.running && Live(behaviour))
						Send(behaviour, "Update");
				foreach (var coroutine in coroutines.ToArray())
					if (coroutines.Contains(coroutine) && coroutine.steppedIn != frameCount && coroutine.Ready)
						coroutine.Step();
				foreach (var obj in doomed.ToArray())
					Remove(obj);
			}
			finally {
				doomed.Clear();
				StopInactive();
				Input.EndFrame();
				inFrame = false;
			}
			if (pendingLevel >= 0) {
				LoadLevel(pendingLevel);
				pendingLevel = -1;
			}
		}

		// Runs frames of the given step until that much game time has passed.
		public static void Run(float seconds, float step = 1 / 60f) {
			for (int frames = (int)Math.Ceiling(seconds / step - 0.001); frames > 0; frames--)
				Frame(step);
		}

		static void Remove(Object obj) {
			if (obj is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			var gameObject = (GameObject)obj;
			gameObject.transform.SetParent(null, false);
			Forget(gameObject);
		}

		static void Forget(GameObject gameObject) {
			gameObject.destroyed = true;
			objects.Remove(gameObject);
			foreach (var child in gameObject.transform.children)
				Forget(child.gameObject);
		}
	}
}
