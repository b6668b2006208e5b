// Stand-in for the Unity engine's built-in components: plain physics (forces to velocity to
// position, no gravity, no collision detection), colliders, camera, renderers, sound, particles and
// animator state. Nothing is drawn or heard; what physics would report, the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public Vector3 centerOfMass;

		public void AddForce(Vector3 force) {
			velocity += force / mass * Time.fixedDeltaTime;
		}

		/// <summary>
		/// Torque is divided by mass here, unlike Unity, which uses the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque) {
			angularVelocity += torque / mass * Time.fixedDeltaTime;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position) {
			AddForce(force);
			AddTorque(Vector3.Cross(position - transform.position, force));
		}

		internal void step(float dt) {
			if (isKinematic || destroyed || !gameObject.activeInHierarchy) {
				return;
			}
			transform.position += velocity * dt;
			Vector3 turn = angularVelocity * (dt * Mathf.Rad2Deg);
			if (turn.magnitude > 0) {
				transform.rotation = Quaternion.Euler(turn) * transform.rotation;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Behaviour { }

	public struct JointSpring
	{
		public float spring;
	}

	public struct WheelHit
	{
		public Vector3 point;
	}

	/// <summary>rpm and the ground contact are physics output: the host sets them.</summary>
	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public JointSpring suspensionSpring;
		public float rpm;
		public bool isGrounded;
		public Vector3 groundPoint;

		public bool GetGroundHit(out WheelHit hit) {
			hit = new WheelHit { point = groundPoint };
			return isGrounded;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	/// <summary>No collision world: rays hit nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			return false;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// Always an empty hit with a null collider, where Unity reports the 2D collider the ray
		/// strikes.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject o in GameObject.FindGameObjectsWithTag("MainCamera")) {
					if (o.camera != null) {
						return o.camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The screen point is ignored and the ray runs from the camera along its forward axis;
		/// Unity casts it through the given point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float pitch = 1;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, int> integers = new Dictionary<string, int>();

		public void SetInteger(string name, int value) { integers[name] = value; }
	}

	public class Terrain : Behaviour { }
}
