using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on the example's main scene after its first frame, with the cursor off the floor.
/// </summary>
public class JobTests
{
	readonly RoomController roomA, roomB;
	readonly CharacterController red, blue;
	readonly CharaCleanController vacuum;

	public JobTests()
	{
		Scenes.Open();
		SceneManager.LoadScene(Scenes.Main);
		Host.Mouse(0, 0, false, false);
		roomA = Named<RoomController>("RoomA");
		roomB = Named<RoomController>("RoomB");
		red = Named<CharacterController>("Red");
		blue = Named<CharacterController>("Blue");
		vacuum = Object.FindObjectsOfType<CharaCleanController>().Single();
	}

	static T Named<T>(string name) where T : Component
	{
		return Object.FindObjectsOfType<T>().Single(part => part.gameObject.name == name);
	}

	static StandController Stand(TaskManager.Task task)
	{
		return Object.FindObjectsOfType<StandController>().Single(stand => stand.task == task);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) {
			Host.Frame();
		}
	}

	static void Run(float seconds) { Frames((int)Math.Round(seconds / Time.deltaTime)); }

	static void RunUntil(Func<bool> done, float seconds)
	{
		for (float end = Time.timeSinceLevelLoad + seconds; !done(); Host.Frame()) {
			Assert.True(Time.timeSinceLevelLoad < end, "timed out");
		}
	}

	static void Drag(Vector3 from, float x, float y)
	{
		Host.Mouse(from.x, from.z, true, false);
		Host.Mouse(x, y, false, false);
		Host.Mouse(x, y, false, true);
	}

	static ResentmentController[] Blobs() { return Object.FindObjectsOfType<ResentmentController>(); }

	[Fact]
	public void IntroClickLoadsTheMainScene()
	{
		Scenes.Open();
		Host.Mouse(1, 1, true, false);
		Assert.Equal(Scenes.Intro, Host.Scene);
		Host.Mouse(1, 1, false, true);
		Assert.Equal(Scenes.Main, Host.Scene);
		Assert.Equal(2, Object.FindObjectsOfType<CharacterController>().Length);
	}

	[Fact]
	public void HoverOutlinesTheMemberThenTheOutlineHalves()
	{
		Material skin = red.skins[0].material;
		Host.Mouse(3, 3, false, false);
		Assert.Equal(0.003f, skin.GetFloat("_Outline"));
		Assert.Equal(red.color, skin.GetColor("_OutlineColor"));
		Assert.Equal(0f, blue.skins[0].material.GetFloat("_Outline"));
		Host.Mouse(8, 6, false, false);
		Assert.Equal(0.0015f, skin.GetFloat("_Outline"));
		Host.Frame();
		Assert.Equal(0.00075f, skin.GetFloat("_Outline"));
	}

	[Fact]
	public void DragMovesTheMemberIntoTheRoomUnderTheMarker()
	{
		Host.Mouse(3, 3, true, false);
		Host.Mouse(16, 6, false, false);
		Assert.Equal(new Vector3(16, 0, 6), GameObject.Find("Marker").transform.position);
		Assert.Equal((16f, 6f), (red.transform.position.x, red.transform.position.z));
		Host.Mouse(16, 6, false, true);
		Assert.Same(roomB, red.currentRoom);
		Assert.Same(red, roomB.PickCharacter(TaskManager.Task.Cleaning, 5));
		Assert.Same(blue, roomA.PickCharacter(TaskManager.Task.Cleaning, 5));
		Assert.Equal(new Vector3(16, 0, 6), red.transform.position);
		Assert.True(GameObject.Find("Marker") == null);
		Frames(2);
		Assert.NotEqual(new Vector3(16, 0, 6), red.transform.position);
	}

	[Fact]
	public void DragNeedsAMemberUnderThePressAndTheFloorUnderTheRelease()
	{
		Drag(new Vector3(8, 0, 6), 16, 6);
		Assert.True(GameObject.Find("Marker") == null);
		Assert.Same(roomA, red.currentRoom);
		Assert.Same(roomA, blue.currentRoom);
		Vector3 from = red.transform.position;
		Host.Mouse(from.x, from.z, true, false);
		Host.Mouse(25, 6, false, false);
		Assert.Equal((from.x, from.z), (red.transform.position.x, red.transform.position.z));
		Host.Mouse(25, 6, false, true);
		Assert.Same(roomA, red.currentRoom);
	}

	[Fact]
	public void StandRestsThenTheLeastTolerantIdleMemberDoesTheChore()
	{
		StandController market = Stand(TaskManager.Task.Market);
		Run(2.9f);
		Assert.Equal(0f, market.need);
		RunUntil(() => market.need > 0, 3.2f);
		RunUntil(blue.IsBusy, 6);
		Assert.InRange(market.need, 0.5f, 0.51f);
		RunUntil(() => !blue.IsBusy(), 10);
		Assert.True(market.completed >= 1);
		Assert.True(Vector3.Distance(blue.transform.position, market.transform.position) < market.radius);
		Host.Frame();
		Assert.Equal(0f, market.completed);
	}

	[Fact]
	public void PickCharacterTakesTheLeastTolerantIdleMemberOnceNeedNearsItsTolerance()
	{
		Assert.Null(roomA.PickCharacter(TaskManager.Task.Market, 0.49f));
		Assert.Same(blue, roomA.PickCharacter(TaskManager.Task.Market, 0.5f));
		Assert.Same(red, roomA.PickCharacter(TaskManager.Task.Cleaning, 5));
		red.SetTargetStand(Stand(TaskManager.Task.WashingDishes));
		Assert.Same(blue, roomA.PickCharacter(TaskManager.Task.Cleaning, 5));
		blue.SetTargetStand(Stand(TaskManager.Task.Market));
		Assert.Null(roomA.PickCharacter(TaskManager.Task.Cleaning, 5));
	}

	[Fact]
	public void MemberDraggedAwayMidChoreFreesTheStand()
	{
		StandController dishes = Stand(TaskManager.Task.WashingDishes);
		RunUntil(red.IsBusy, 6.5f);
		Run(0.5f);
		// Off the Chara layer, the vacuum passing by can't take the press from Red.
		vacuum.gameObject.layer = 0;
		Drag(red.transform.position, 16, 6);
		Assert.False(red.IsBusy());
		Assert.True(dishes.IsCompleted());
		RunUntil(dishes.IsNeeded, 6.1f);
	}

	[Fact]
	public void LoadFallsOnTheSofaAndRisesWhileBusyWithinZeroToOne()
	{
		Run(2);
		Assert.True(red.OnSofa());
		Assert.True(red.mentalLoadGauge < 0.1f);
		RunUntil(red.IsBusy, 4.5f);
		Assert.InRange(red.mentalLoadGauge, 0.1f, 0.11f);
		Assert.Equal(0f, blue.mentalLoadGauge);
		red.mentalLoadGauge = 5;
		Host.Frame();
		Assert.Equal(1f, red.mentalLoadGauge);
	}

	[Fact]
	public void BlobsAreKilledOnceEveryMemberHasOneOrWhenTheyFall()
	{
		RunUntil(red.IsBusy, 6.5f);
		ResentmentController blob = Blobs().Single();
		Assert.Equal(red.color, blob.GetComponent<Renderer>().material.GetColor("_Color"));
		Assert.InRange(Vector3.Distance(blob.transform.position, red.transform.position), 0.6f, 0.8f);
		RunUntil(() => blue.IsBusy() || blob.WillDie, 8);
		Assert.True(blue.IsBusy());
		Assert.Equal(2, Blobs().Count(b => b.WillDie));
		float y = blob.transform.position.y;
		Run(0.5f);
		Assert.True(blob.transform.position.y > y);
		Run(0.6f);
		Assert.Empty(Blobs());

		roomA.AddResentment(red);
		Host.Frame();
		blob = Blobs().Single();
		Assert.False(blob.WillDie);
		blob.transform.position = new Vector3(3, -101, 3);
		Host.Frame();
		Assert.True(blob.WillDie);
	}

	[Fact]
	public void VacuumWalksTowardsABlobOfItsRoomAndCanBeDragged()
	{
		roomA.AddResentment(red);
		Vector3 blob = Blobs().Single().transform.position;
		float start = Vector3.Distance(vacuum.transform.position, blob);
		Run(0.5f);
		Assert.True(vacuum.anim.GetBool("isWalking"));
		Assert.True(Vector3.Distance(vacuum.transform.position, blob) < start - 1);
		Vector3 target = vacuum.target.position;
		Assert.Same(roomA, Picker.RoomUnder(target + new Vector3(0, 100, 0)).room);
		Assert.Contains(0f, new[] { target.x - 1, target.x - 11, target.z - 1, target.z - 11 }.Select(d => (float)Math.Round(d, 2)));
		Drag(vacuum.transform.position, 16, 6);
		Assert.Same(roomB, vacuum.currentRoom);
	}

	[Fact]
	public void VacuumPicksAgainWhenItsTargetIsOutsideItsRoomOrItIsStuck()
	{
		roomA.AddResentment(red);
		Host.Frame();
		Vector3 spot = vacuum.target.position = new Vector3(16, 0, 6);
		Host.Frame();
		Assert.NotEqual(spot, vacuum.target.position);
		vacuum.GetComponent<NavMeshAgent>().speed = 0;
		spot = vacuum.target.position = new Vector3(9, 0, 6);
		Frames(vacuum.holdLimit - 1);
		Assert.Equal(spot, vacuum.target.position);
		Frames(3);
		Assert.NotEqual(spot, vacuum.target.position);
	}

	[Fact]
	public void MemberHudShowsTolerancesAndItsOwnLoadGauge()
	{
		Host.Frame();
		CharacterHudController hud = Object.FindObjectsOfType<CharacterHudController>().Single(h => h.character == red);
		Assert.Equal((red.transform.position.x, red.transform.position.z), (hud.transform.position.x, hud.transform.position.y));
		Assert.Equal(new[] { true, true, false }, hud.cleaningDots.Select(dot => dot.enabled));
		Assert.Equal(new[] { true, false, false }, hud.washingDots.Select(dot => dot.enabled));
		Assert.All(hud.cleaningDots, dot => Assert.Same(TaskManager.Sprite(TaskManager.Task.Cleaning), dot.sprite));
		Assert.All(hud.washingDots, dot => Assert.Same(TaskManager.Sprite(TaskManager.Task.WashingDishes), dot.sprite));
		Assert.All(hud.cleaningDots.Concat(hud.washingDots), dot => Assert.Equal(red.color, dot.color));
		Material gauge = red.mentalLoadHud.material;
		Assert.NotSame(blue.mentalLoadHud.material, gauge);
		Assert.Equal(red.color, gauge.GetColor("_CharacterColor"));
		Run(2);
		Assert.Equal(red.mentalLoadGauge, gauge.GetFloat("_Value"));
		Assert.Equal((0f, 1f), (gauge.GetFloat("_Increasing"), gauge.GetFloat("_Decreasing")));
		red.SetTargetStand(Stand(TaskManager.Task.WashingDishes));
		Host.Frame();
		Assert.Equal((1f, 0f), (gauge.GetFloat("_Increasing"), gauge.GetFloat("_Decreasing")));
	}

	[Fact]
	public void StandHudBlinksOneSignPerNeedLevel()
	{
		Stand(TaskManager.Task.Cleaning).need = 2;
		StandHudController hud = Object.FindObjectsOfType<StandHudController>().Single(h => h.task == TaskManager.Task.Cleaning);
		Run(1.2f - Time.timeSinceLevelLoad);
		Assert.Equal((16f, 6f), (hud.transform.position.x, hud.transform.position.y));
		Assert.Equal(new[] { true, true, false }, hud.warningSigns.Select(sign => sign.enabled));
		Assert.All(hud.warningSigns, sign => Assert.Same(TaskManager.Sprite(TaskManager.Task.Cleaning), sign.sprite));
		Run(0.5f);
		Assert.DoesNotContain(true, hud.warningSigns.Select(sign => sign.enabled));
	}

	[Fact]
	public void TaskSpritesComeFromTheScenesTaskManagerOrANewOneLetGoAtQuit()
	{
		var scene = (TaskManager)Object.FindObjectOfType(typeof(TaskManager));
		Assert.Same(scene.sprites[2], TaskManager.Sprite(TaskManager.Task.Market));
		SceneManager.LoadScene(Scenes.Intro);
		TaskManager created = TaskManager.instance;
		Assert.NotSame(scene, created);
		Assert.Same(created, GameObject.Find("TaskManager").GetComponent<TaskManager>());
		Assert.Null(TaskManager.Sprite(TaskManager.Task.Market));
		Host.Quit();
		Assert.Null(typeof(TaskManager).GetField("s_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
	}
}
