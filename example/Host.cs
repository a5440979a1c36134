// The host: does Unity's part for the game's scripts. It loads the scene (puts the components where
// the scene would), runs the player loop, and turns typed commands into the input and events that
// Unity would deliver.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	private static string shownScreen;

	/// <summary>Loads the scene: the cue ball with mainScript and blank art in its inspector fields, the
	/// balls, the UI scripts, the camera's blur, the pocket trigger and the rails.</summary>
	public static mainScript LoadScene(string prefsFile)
	{
		PlayerPrefs.UseFile(prefsFile);
		GameObject cueBall = new GameObject("cueBall");
		cueBall.transform.position = new Vector3(0f, 0.5f, -12f);
		mainScript game = cueBall.AddComponent<mainScript>();
		game.tableSelectionTex = Placeholders<Sprite>("tableSelection", 3);
		game.tableTextures = Placeholders<Texture>("tableTexture", 3);
		game.starsTexArray = Placeholders<Sprite>("stars", 4);
		game.starSoundArray = Placeholders<AudioClip>("starSound", 3);
		game.crowdClappingSound1 = Resources.Load<AudioClip>("crowdClapping");
		game.levelFailedSound = Resources.Load<AudioClip>("levelFailed");
		for(int i = 1; i <= 15; i++)
		{
			GameObject ball = GameObject.Find("ballsParent/" + i);
			ball.tag = "ballTag";
			ball.AddComponent<ballScript>();
		}
		GameObject.Find("Canvas/MessageBox").AddComponent<messageBoxScript>();
		GameObject.Find("Canvas/Stats").AddComponent<statsScript>();
		GameObject.Find("Canvas/InGame/PowerMeters").AddComponent<uiAnimatorPowerMeter>();
		GameObject.Find("camera").AddComponent<BlurOptimized>();
		GameObject.Find("table/holesTrigger").AddComponent<Collider>();
		GameObject.Find("table/rails").tag = "colSideTag";
		shownScreen = null;
		return game;
	}

	static T[] Placeholders<T>(string name, int count) where T : UnityEngine.Object, new() =>
		Enumerable.Range(0, count).Select(i => Resources.Load<T>(name + i)).ToArray();

	/// <summary>One frame; prints the screen when it has changed.</summary>
	public static void Frame()
	{
		StandIn.RunFrame();
		if(mainScript.curScreen != shownScreen)
		{
			shownScreen = mainScript.curScreen;
			Console.WriteLine("screen: " + shownScreen);
		}
	}

	public static void Wait(float seconds)
	{
		for(int i = 0; i < Math.Round(seconds * 60f) && !StandIn.quitCalled; i++) Frame();
	}

	/// <summary>The frame of the command and the next, then more while the menus animate, so that a
	/// screen change the command started is done.</summary>
	static void Settle()
	{
		for(int i = 0; i < 300 && (i < 2 || mainScript.bAnimateGui) && !StandIn.quitCalled; i++) Frame();
	}

	/// <summary>Runs one command of the README's table.</summary>
	public static void Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return;
		switch(words[0])
		{
			case "wait":
				Wait(Number(words[1]));
				return;
			case "look":
				Look();
				return;
			case "level":
				OpenLevel(int.Parse(words[1]));
				break;
			case "tap":
				Drag(0f);
				break;
			case "swipe":
				Drag(Number(words[1]));
				break;
			case "drag":
				Touch(Number(words[1]), words.Length > 2 ? Number(words[2]) : 0f);
				break;
			case "escape":
				Input.escapeUp = true;
				break;
			case "pocket":
				Ball(words[1])?.SendMessage("OnTriggerEnter", GameObject.Find("table/holesTrigger").GetComponent<Collider>());
				break;
			case "collide":
				Collide(words[1], words[2]);
				break;
			case "background":
				foreach(GameObject owner in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToList())
				{
					owner.SendMessage("OnApplicationPause", true);
				}
				break;
			default:
				if(!PressButton(words)) return;
				break;
		}
		Settle();
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static void OpenLevel(int level)
	{
		if(level < 1 || level > 60)
		{
			Console.WriteLine("no level " + level);
			return;
		}
		if(GameObject.Find("Canvas/SelectLevel/Parent/Content/Group" + ((level - 1) / 15) + "/" + (level - 1)).GetComponent<Button>().interactable)
		{
			UnityEngine.Object.FindObjectOfType<mainScript>().onClickLoadLevel(level - 1);
		}
		else
		{
			Console.WriteLine("locked");
		}
	}

	/// <summary>A mouse press, a drag of dx pixels over ten frames, and the release (a tap when dx is 0).</summary>
	static void Drag(float dx)
	{
		Input.mousePosition = new Vector3(400f, 240f, 0f);
		Input.mouseButtonDown = Input.mouseButtonHeld = true;
		for(int i = 0; i < 10 && dx != 0f; i++)
		{
			Frame();
			Input.mouseButtonHeld = true;
			Input.mousePosition = Input.mousePosition + new Vector3(dx / 10f, 0f, 0f);
		}
		Frame();
		Input.mouseButtonUp = true;
	}

	/// <summary>A touch that begins, moves (dx, dy) over ten frames, and ends.</summary>
	static void Touch(float dx, float dy)
	{
		Vector2 position = new Vector2(400f, 240f);
		Input.touches = new[] { new UnityEngine.Touch { phase = TouchPhase.Began, position = position } };
		for(int i = 0; i < 10; i++)
		{
			Frame();
			position = new Vector2(position.x + dx / 10f, position.y + dy / 10f);
			Input.touches = new[] { new UnityEngine.Touch { phase = TouchPhase.Moved, position = position, deltaPosition = new Vector2(dx / 10f, dy / 10f), deltaTime = StandIn.frameTime } };
		}
		Frame();
		Input.touches = new[] { new UnityEngine.Touch { phase = TouchPhase.Ended, position = position } };
	}

	/// <summary>Ball N (0 the cue ball) where it is on the table.</summary>
	static GameObject Ball(string number)
	{
		GameObject ball = GameObject.Find(number == "0" ? "cueBall" : "ballsParent/" + number);
		if(ball.activeInHierarchy) return ball;
		Console.WriteLine("ball " + number + " is not on the table");
		return null;
	}

	/// <summary>A head-on contact: the contact normal points along the ball's motion, as after a rebound.</summary>
	static void Collide(string number, string other)
	{
		GameObject ball = Ball(number);
		GameObject target = other == "rail" ? GameObject.Find("table/rails") : Ball(other);
		if(ball == null || target == null) return;
		Vector3 normal = ball.GetComponent<Rigidbody>().velocity.normalized;
		ball.SendMessage("OnCollisionEnter", new Collision { collider = target.GetComponent<Collider>(), contacts = new[] { new ContactPoint { normal = normal } } });
		if(other != "rail")
		{
			target.SendMessage("OnCollisionEnter", new Collision { collider = ball.GetComponent<Collider>(), contacts = new[] { new ContactPoint { normal = -normal } } });
		}
	}

	/// <summary>A UI button, toggle or slider: the public method of mainScript, else of the first other
	/// shown game component that has it, with its argument.</summary>
	static bool PressButton(string[] words)
	{
		foreach(MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if(method == null) continue;
			method.Invoke(behaviour, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			return true;
		}
		Console.WriteLine("no such button: " + words[0]);
		return false;
	}

	/// <summary>Prints the current screen and each active object under it, the other active objects
	/// on the Canvas, the table, the music volume and, in game, the cue and the balls on the table.</summary>
	public static void Look()
	{
		Console.WriteLine("screen: " + mainScript.curScreen);
		Transform canvas = GameObject.Find("Canvas").transform;
		Show(canvas.Find(mainScript.curScreen), string.Empty);
		foreach(Transform child in canvas)
		{
			if(child.name != mainScript.curScreen) Show(child, string.Empty);
		}
		Console.WriteLine("table: " + GameObject.Find("table/board").GetComponent<Renderer>().material.mainTexture.name);
		Console.WriteLine("music: " + Format(GameObject.Find("music").GetComponent<AudioSource>().volume));
		if(mainScript.curScreen == "InGame")
		{
			Transform stick = GameObject.Find("cue").transform.Cast<Transform>().FirstOrDefault(s => s.gameObject.activeSelf);
			Console.WriteLine(stick == null ? "cue: hidden" : "cue: " + stick.name + " yaw " + Format(GameObject.Find("cueParent").transform.eulerAngles.y)
				+ (GameObject.Find("cueParent/guideArrow").activeSelf ? " guide" : string.Empty));
			Console.WriteLine("balls:" + string.Concat(GameObject.Find("ballsParent").transform.Cast<Transform>().Where(b => b.gameObject.activeSelf).Select(b => " " + b.name)));
		}
	}

	static void Show(Transform shown, string path)
	{
		if(!shown.gameObject.activeSelf) return;
		path += shown.name;
		string line = "  " + path;
		if(shown.TryGetComponent(out Text text)) line += " \"" + text.text.Replace("\n", " / ") + "\"";
		if(shown.TryGetComponent(out Button button) && !button.interactable) line += " locked";
		if(shown.TryGetComponent(out Image image) && image.sprite != null) line += " sprite " + image.sprite.name;
		if(image != null && image.fillAmount < 1f) line += " fill " + Format(image.fillAmount);
		if(shown.TryGetComponent(out Slider slider)) line += " value " + Format(slider.value);
		if(shown is RectTransform rect && rect.anchoredPosition.x != 0f) line += " x " + Format(rect.anchoredPosition.x);
		Console.WriteLine(line);
		foreach(Transform child in shown) Show(child, path + "/");
	}

	static string Format(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
