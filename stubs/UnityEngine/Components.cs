// Stands in for the Unity engine: camera, input, sprites, colliders, resources and gizmos.
// Nothing is drawn; Engine's look prints what would show.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		LeftShift,
		RightShift
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool[] mouseButtonsDown = new bool[3];
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button)
		{
			return mouseButtonsDown[button];
		}

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}
	}

	public class Camera : Behaviour
	{
		internal const float screenWidth = 1600, screenHeight = 900;
		public float orthographicSize = 5;

		/// <summary>
		/// Here the first active object with any Camera counts as main, unlike Unity, which looks
		/// for a camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				GameObject cameraObject = GameObject.scene.Find(g => !g.destroyed && g.activeInHierarchy && g.GetComponent<Camera>() != null);
				return cameraObject == null ? null : cameraObject.GetComponent<Camera>();
			}
		}

		// The screen is screenHeight pixels high and shows 2 x orthographicSize world units.
		public Vector3 ScreenToWorldPoint(Vector3 screenPoint)
		{
			float unitsPerPixel = 2 * orthographicSize / screenHeight;
			return new Vector3(transform.position.x + (screenPoint.x - screenWidth / 2) * unitsPerPixel, transform.position.y + (screenPoint.y - screenHeight / 2) * unitsPerPixel, 0);
		}

		internal Vector3 WorldToScreenPoint(Vector3 worldPoint)
		{
			float pixelsPerUnit = screenHeight / (2 * orthographicSize);
			return new Vector3((worldPoint.x - transform.position.x) * pixelsPerUnit + screenWidth / 2, (worldPoint.y - transform.position.y) * pixelsPerUnit + screenHeight / 2, 0);
		}
	}

	public class Sprite : Object
	{
	}

	public static class Resources
	{
		// No art exists: each load gives a blank placeholder named after its path.
		public static T Load<T>(string path) where T : Object, new()
		{
			T asset = new T();
			asset.name = path;
			return asset;
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override void CopyFrom(Component original)
		{
			base.CopyFrom(original);
			sprite = ((SpriteRenderer)original).sprite;
			color = ((SpriteRenderer)original).color;
		}
	}

	public class BoxCollider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);

		internal override void CopyFrom(Component original)
		{
			base.CopyFrom(original);
			size = ((BoxCollider2D)original).size;
		}

		internal bool Hits(Vector2 point)
		{
			Vector2 center = transform.position;
			return enabled && Mathf.Abs(point.x - center.x) <= size.x / 2 && Mathf.Abs(point.y - center.y) <= size.y / 2;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "CirclesData");

		/// <summary>
		/// Unity's persistentDataPath is read-only; this stub adds a setter and defaults to a
		/// folder under the temp path.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}
	}
}
