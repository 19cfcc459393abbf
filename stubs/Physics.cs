// Stand-in for Unity's physics and cameras: box colliders, a velocity Rigidbody, trigger and
// collision messages, raycasts, and orthographic cameras looking along +z.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// A box of this size around its object's position, not turned with it.
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		// The nearest active collider that the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			foreach (var c in Active<Collider>())
				if (c.bounds.IntersectRay(ray, out float distance) && distance <= maxDistance)
				{
					maxDistance = distance;
					hitInfo.collider = c;
				}
			return hitInfo.collider;
		}

		static List<T> Active<T>() where T : Component
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();
		}

		// One physics step: bodies move by their velocity, then overlaps send their messages.
		internal static void Simulate()
		{
			foreach (var body in Active<Rigidbody>())
				if (!body.isKinematic) body.transform.position += body.velocity * Time.deltaTime;
			var all = Active<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (Within(a.transform, b.transform) || Within(b.transform, a.transform) || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					bool first = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (first) Send(a, b, "OnTriggerEnter");
						Send(a, b, "OnTriggerStay");
					}
					else if (first) Send(a, b, "OnCollisionEnter");
				}
			// A contact that ends because an object went inactive sends nothing.
			foreach (var (a, b) in contacts)
				if (!now.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					Send(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit" : "OnCollisionExit");
			contacts = now;
		}

		static bool Within(Transform parent, Transform t)
		{
			for (; t != null; t = t.parent)
				if (t == parent) return true;
			return false;
		}

		static void Send(Collider a, Collider b, string message)
		{
			bool collision = message.StartsWith("OnCollision");
			a.gameObject.SendMessage(message, collision ? new Collision { collider = b } : b);
			b.gameObject.SendMessage(message, collision ? new Collision { collider = a } : a);
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	// Orthographic, looking along +z from its position.
	public class Camera : Component
	{
		public float orthographicSize = 5;

		float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, p.z + c.z);
		}

		public Ray ScreenPointToRay(Vector2 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}
}
