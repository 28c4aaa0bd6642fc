// Stands in for the Unity engine's player loop: it runs frames and reads typed commands.
// No renderer: look prints what the screen would show.
using System;
using System.Globalization;
using System.IO;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 0.02f;

		public static void Step()
		{
			// Every frame here lasts exactly 0.02 seconds, unlike Unity, where deltaTime is the
			// measured time of the last frame.
			Time.deltaTime = frameTime;
			foreach (GameObject gameObject in GameObject.scene.ToArray())
			{
				if (!gameObject.destroyed && gameObject.activeInHierarchy)
				{
					foreach (Component component in gameObject.components.ToArray())
					{
						Behaviour behaviour = component as Behaviour;
						if (behaviour != null && behaviour.enabled)
						{
							component.RunUpdate();
						}
					}
				}
			}
			// Destroyed objects leave the scene at the end of the frame.
			foreach (GameObject gameObject in GameObject.scene.FindAll(g => g.destroyed))
			{
				gameObject.transform.SetParent(null);
			}
			GameObject.scene.RemoveAll(g => g.destroyed);
			Input.mouseButtonsDown = new bool[3];
		}

		public static void Reset()
		{
			GameObject.scene.Clear();
			Input.mouseButtonsDown = new bool[3];
			Input.keysHeld.Clear();
			Input.mousePosition = new Vector3();
		}

		public static void Play(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				string argument = words.Length > 1 ? words[1].Trim() : "";
				try
				{
					Command(words[0], argument);
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
				{
					Console.WriteLine("What? " + line);
				}
			}
		}

		static void Command(string command, string argument)
		{
			switch (command)
			{
			case "press":
				Press(argument);
				break;
			case "click":
			case "rclick":
				string[] xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				Click(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), command == "click" ? 0 : 1);
				break;
			case "hold":
			case "release":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), argument);
				if (command == "hold")
				{
					Input.keysHeld.Add(key);
				}
				else
				{
					Input.keysHeld.Remove(key);
				}
				break;
			case "wait":
				Wait(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "look":
				Look();
				break;
			default:
				throw new FormatException();
			}
		}

		// The button's listeners run, then one frame.
		public static void Press(string buttonName)
		{
			GameObject buttonObject = GameObject.scene.Find(g => !g.destroyed && g.name == buttonName && g.activeInHierarchy && g.GetComponent<Button>() != null);
			if (buttonObject == null)
			{
				Console.WriteLine("No button " + buttonName);
				return;
			}
			buttonObject.GetComponent<Button>().onClick.Invoke();
			Step();
		}

		// The mouse points at a world point, the button is down for the next frame, and what the
		// click hits gets OnMouseDown.
		public static void Click(float x, float y, int button)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
			Input.mouseButtonsDown[button] = true;
			if (button == 0)
			{
				// Every active object whose box holds the point gets OnMouseDown, whereas Unity
				// sends it only to the collider its ray hits first.
				foreach (GameObject gameObject in GameObject.scene.ToArray())
				{
					BoxCollider2D collider = gameObject.GetComponent<BoxCollider2D>();
					// The box ignores the object's scale here, while Unity scales colliders with
					// their transform.
					if (!gameObject.destroyed && gameObject.activeInHierarchy && collider != null && collider.Hits(new Vector2(x, y)))
					{
						foreach (Component component in gameObject.components.ToArray())
						{
							component.Send("OnMouseDown");
						}
					}
				}
			}
			Step();
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - frameTime / 2; t += frameTime)
			{
				Step();
			}
		}

		public static void Look()
		{
			foreach (GameObject gameObject in GameObject.scene)
			{
				if (gameObject.destroyed || !gameObject.activeInHierarchy)
				{
					continue;
				}
				Text text = gameObject.GetComponent<Text>();
				SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
				string shown = null;
				if (text != null && text.enabled)
				{
					shown = text.text.Replace("\n", " | ");
				}
				else if (spriteRenderer != null && spriteRenderer.enabled && spriteRenderer.sprite != null)
				{
					shown = spriteRenderer.sprite.name + (spriteRenderer.color.a < 1 ? " (fading)" : "");
				}
				if (shown != null)
				{
					Vector3 p = gameObject.transform.position;
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.#}, {2:0.#})", shown, p.x, p.y));
				}
			}
		}
	}
}
