// Stand-in of the Unity engine's built-in components and assets that the scripts use. Nothing is
// drawn and no 2D physics is simulated: a force changes a body's velocity, and contacts are sent
// by whoever plays the host.
using System;
using System.Linq;

namespace UnityEngine {

	public class Material : Object {
	}

	public class Renderer : Component {
		public Material material;
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Color color = new Color(1, 1, 1);
	}

	public class ParticleSystem : Component {
	}

	// Seen from the main camera's object, tagged "MainCamera".
	public class Camera : Component {
		public float fieldOfView = 60;
		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	// A force changes the velocity by force x fixed step / mass.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce(Vector3 force) {
			velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}
	}

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public float inertia = 1;
		public RigidbodyType2D bodyType;

		public void AddForce(Vector2 force) {
			velocity = new Vector2(velocity.x + force.x * Time.fixedDeltaTime / mass, velocity.y + force.y * Time.fixedDeltaTime / mass);
		}

		public void AddTorque(float torque) {
			angularVelocity += torque * Time.fixedDeltaTime / inertia;
		}
	}

	public class Collider2D : Component {
	}

	public class Collision2D {
		public GameObject gameObject { get; }
		public Collision2D(GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}

	// Hit by Physics.Raycast: a box of size around the object's position, scaled with it.
	public class BoxCollider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class ScriptableObject : Object {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute {
		public string menuName { get; set; }
	}
}
