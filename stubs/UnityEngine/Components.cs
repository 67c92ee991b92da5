// Stand-in for the Unity engine's assets, plain components and physics (UnityEngine). Assets and
// the camera, light, audio and sprite components only hold their values; nothing is rendered or
// played. Rigidbody and BoxCollider do the little physics the game needs: gravity, forces and
// trigger boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object { }
	public class TextAsset : Object { public string text { get; internal set; } }
	public class AudioClip : Object { }

	public class SpriteRenderer : Component { public Sprite sprite; }
	public class Camera : Component { }
	public class Light : Component { }

	public class AudioSource : Component
	{
		public float volume = 1;
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal bool Contains(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return System.Math.Abs(d.x) <= size.x / 2 && System.Math.Abs(d.y) <= size.y / 2 && System.Math.Abs(d.z) <= size.z / 2;
		}
	}

	public class Rigidbody : Component
	{
		private const float FixedStep = 0.02f;
		private static readonly HashSet<(Rigidbody, BoxCollider)> inside = new HashSet<(Rigidbody, BoxCollider)>();
		private bool kinematic;
		public float mass = 1;
		public Vector3 velocity;

		/// <summary>A kinematic body does not move by itself and loses its velocity.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) velocity = Vector3.zero; }
		}

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>A force applied for one physics step of 0.02 s (Unity's default): the velocity changes by F * 0.02 / mass.</summary>
		public void AddForce(float x, float y, float z)
		{
			if (!kinematic)
				velocity = velocity + new Vector3(x, y, z) * (FixedStep / mass);
		}

		/// <summary>Moves the free bodies under gravity; a body whose position enters a trigger box sends OnTriggerEnter to the trigger's object.</summary>
		internal static void Step(float dt)
		{
			List<Component> all = Loop.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.components).ToList();
			List<BoxCollider> triggers = all.OfType<BoxCollider>().Where(b => b.isTrigger).ToList();
			foreach (Rigidbody body in all.OfType<Rigidbody>().Where(b => !b.kinematic))
			{
				body.velocity.y -= 9.81f * dt;
				body.position = body.position + body.velocity * dt;
				foreach (BoxCollider box in triggers.Where(b => b.gameObject != body.gameObject))
				{
					bool nowInside = box.Contains(body.position);
					if (nowInside && inside.Add((body, box)))
						foreach (MonoBehaviour script in box.gameObject.components.OfType<MonoBehaviour>().ToList())
							Loop.Send(script, "OnTriggerEnter", body.GetComponent<Collider>());
					else if (!nowInside)
						inside.Remove((body, box));
				}
			}
		}
	}
}
