// Example host: does the Unity player's part for the game in src/ on the engine stand-in. The game's
// two scenes are Unity assets that are not in the project, so they are built here in code, with blank
// placeholders for art; typed mouse commands drive frames, and each prints what the screen shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
	public const string Intro = "Scenes/IntroScene";
	public const string Main = "Scenes/MainScene";

	/// <summary>
	/// Registers both scenes and opens the intro.
	/// </summary>
	public static void Open()
	{
		Host.AddScene(Intro, () => new GameObject("Intro").AddComponent<IntroController>());
		Host.AddScene(Main, BuildMain);
		SceneManager.LoadScene(Intro);
	}

	static GameObject Make(string name, Transform parent, float x, float z)
	{
		var obj = new GameObject(name);
		obj.transform.position = new Vector3(x, 0, z);
		obj.transform.parent = parent;
		return obj;
	}

	static Collider Box(GameObject obj, int layer, Vector3 center, Vector3 size)
	{
		obj.layer = layer;
		var box = obj.AddComponent<Collider>();
		box.center = center;
		box.size = size;
		return box;
	}

	static Image[] Dots(GameObject hud)
	{
		return Enumerable.Range(0, 3).Select(i => Make("Dot" + i, hud.transform, 0, 0).AddComponent<Image>()).ToArray();
	}

	/// <summary>
	/// Floor (layer 10) over x 0..22, z 0..12; RoomA over x 1..11 and RoomB over x 11..21 (layer 11),
	/// their tops at y 0; members, stands and sofas stand on y 0 and are seen from a camera at y 50.
	/// </summary>
	static void BuildMain()
	{
		new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 50, 0);
		Canvas canvas = new GameObject("Canvas").AddComponent<Canvas>();
		new GameObject("TaskManager").AddComponent<TaskManager>().sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		Box(new GameObject("Floor"), 10, new Vector3(11, -0.49f, 6), new Vector3(22, 1, 12));

		GameObject blob = Host.Prefab("Blob");
		blob.AddComponent<Renderer>();
		blob.AddComponent<Rigidbody>();
		var blobPrefab = blob.AddComponent<ResentmentController>();
		GameObject memberHud = Host.Prefab("MemberHud");
		var memberHudPrefab = memberHud.AddComponent<CharacterHudController>();
		memberHud.AddComponent<FollowHud>();
		memberHudPrefab.cleaningDots = Dots(memberHud);
		memberHudPrefab.washingDots = Dots(memberHud);
		GameObject standHud = Host.Prefab("StandHud");
		var standHudPrefab = standHud.AddComponent<StandHudController>();
		standHud.AddComponent<FollowHud>();
		standHudPrefab.warningSigns = Dots(standHud);

		RoomController Room(string name, float x, float sofaX)
		{
			GameObject obj = Make(name, null, x, 6);
			Box(obj, 11, new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
			var room = obj.AddComponent<RoomController>();
			room.resentmentPrefab = blobPrefab;
			room.sofa = Make("Sofa", obj.transform, sofaX, 9).transform;
			room.sofa.tag = "SofaArea";
			Box(room.sofa.gameObject, 0, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2)).isTrigger = true;
			return room;
		}
		StandController Stand(RoomController room, TaskManager.Task task, float x, float z)
		{
			var stand = Make(task.ToString(), room.transform, x, z).AddComponent<StandController>();
			stand.task = task;
			stand.skin = stand.gameObject.AddComponent<Renderer>();
			stand.hudPrefab = standHudPrefab;
			stand.hudCanvas = canvas;
			return stand;
		}
		GameObject Body(string name, RoomController room, float x, float z)
		{
			GameObject obj = Make(name, room.transform, x, z);
			Box(obj, 9, new Vector3(0, 0.5f, 0), Vector3.one);
			obj.AddComponent<NavMeshAgent>();
			return obj;
		}
		RoomController roomA = Room("RoomA", 6, 3), roomB = Room("RoomB", 16, 19);
		roomA.stands = new[] { Stand(roomA, TaskManager.Task.WashingDishes, 9, 3), Stand(roomA, TaskManager.Task.Market, 9, 9) };
		roomB.stands = new[] { Stand(roomB, TaskManager.Task.Cleaning, 16, 6) };

		// Tolerances by task: cleaning, washing dishes, market; one gauge material for both.
		var gauge = new Material();
		foreach (var (name, color, x, threshold) in new[] { ("Red", new Color(1, 0, 0), 3f, new[] { 2f, 1f, 3f }), ("Blue", new Color(0, 0, 1), 5f, new[] { 3f, 2.5f, 1.5f }) }) {
			GameObject obj = Body(name, roomA, x, 3);
			var member = obj.AddComponent<CharacterController>();
			member.color = color;
			member.threshold = threshold;
			member.skins = new[] { obj.AddComponent<Renderer>() };
			member.mentalLoadHud = Make("MentalLoad", obj.transform, x, 3).AddComponent<Renderer>();
			member.mentalLoadHud.material = gauge;
			member.hudPrefab = memberHudPrefab;
			member.hudCanvas = canvas;
		}

		GameObject vacuum = Body("Vacuum", roomA, 6, 6);
		var cleaner = vacuum.AddComponent<CharaCleanController>();
		cleaner.target = Make("VacuumTarget", null, 6, 6).transform;
		cleaner.anim = vacuum.AddComponent<Animator>();
		cleaner.skins = new[] { vacuum.AddComponent<Renderer>() };

		new GameObject("Picker").AddComponent<Picker>().targetPrefab = Host.Prefab("Marker");
	}

	static string P(Vector3 v) { return $"({v.x:0.00}, {v.y:0.00}, {v.z:0.00})"; }

	static string Of(Component part) { return part == null ? "-" : part.gameObject.name; }

	public static void Print(TextWriter output)
	{
		output.WriteLine($"time {Time.timeSinceLevelLoad:0.00} scene {Host.Scene}");
		var members = Object.FindObjectsOfType<CharacterController>();
		foreach (var hud in Object.FindObjectsOfType<CharacterHudController>()) {
			CharacterController m = hud.character;
			Material gauge = m.mentalLoadHud.material;
			output.WriteLine($"member {Of(m)}: room {Of(m.currentRoom)} at {P(m.transform.position)} load {m.mentalLoadGauge:0.00} busy {m.IsBusy()} outline {m.skins[0].material.GetFloat("_Outline"):0.0000}");
			output.WriteLine($"  hud at {P(hud.transform.position)} cleaning dots {hud.cleaningDots.Count(d => d.enabled)} washing dots {hud.washingDots.Count(d => d.enabled)} gauge value {gauge.GetFloat("_Value"):0.00} increasing {gauge.GetFloat("_Increasing")} decreasing {gauge.GetFloat("_Decreasing")}");
		}
		var stands = Object.FindObjectsOfType<StandController>();
		foreach (var hud in Object.FindObjectsOfType<StandHudController>()) {
			StandController s = stands.First(stand => stand.skin == hud.GetComponent<FollowHud>().target);
			output.WriteLine($"stand {s.task}: room {Of(s.GetComponentInParent<RoomController>())} need {s.need:0.00} progress {s.completed:0.00} lit signs {hud.warningSigns.Count(d => d.enabled)}");
		}
		var blobsByRoom = Object.FindObjectsOfType<ResentmentController>().ToLookup(b => Picker.RoomUnder(b.transform.position + new Vector3(0, 100, 0)).room);
		foreach (var room in Object.FindObjectsOfType<RoomController>()) {
			var inRoom = blobsByRoom[room];
			var live = inRoom.Where(b => !b.WillDie).GroupBy(b => Of(members.FirstOrDefault(m => m.color.Equals(b.color))));
			output.WriteLine($"room {Of(room)}: blobs {string.Join(" ", live.Select(g => $"{g.Key} {g.Count()}"))} dying {inRoom.Count(b => b.WillDie)}");
		}
		foreach (var v in Object.FindObjectsOfType<CharaCleanController>()) {
			output.WriteLine($"vacuum: room {Of(v.currentRoom)} at {P(v.transform.position)} target {P(v.target.position)} walking {v.anim.GetBool("isWalking")}");
		}
		GameObject marker = GameObject.Find("Marker");
		if (marker != null) {
			output.WriteLine($"drop marker at {P(marker.transform.position)}");
		}
	}
}

public static class Program
{
	/// <summary>
	/// Reads `down X Y`, `move X Y`, `up X Y` (left button at screen X Y, world x, z; one frame each)
	/// and `wait S` (S seconds of frames), one a line.
	/// </summary>
	public static int Main()
	{
		Scenes.Open();
		for (string line; (line = Console.ReadLine()) != null;) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x = 0, y = 0;
			bool read = words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y)
				|| words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out x);
			switch (read ? words[0] : "") {
				case "down": Host.Mouse(x, y, true, false); break;
				case "move": Host.Mouse(x, y, false, false); break;
				case "up": Host.Mouse(x, y, false, true); break;
				case "wait" when words.Length == 2:
					for (int i = 0; i < x / Time.deltaTime; i++) {
						Host.Frame();
					}
					break;
				default:
					Console.Error.WriteLine($"cannot read: {line}");
					continue;
			}
			Scenes.Print(Console.Out);
		}
		Host.Quit();
		return 0;
	}
}
