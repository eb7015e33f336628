/*
 * Controls a worker character. While assigned a stand it walks there and its mental load rises;
 * otherwise it walks to its room's sofa, and the load falls while it sits on it. It registers in
 * its room's character set, which the room uses to hand out tasks, and keeps that set correct when
 * it is dragged to another room. Start also spawns its HUD.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


public class CharacterController : AbstractCharacterController
{
	/// <summary>
	/// Per-task value indexed by TaskManager.Task; the room gives a task to the idle characters
	/// with the lowest value.
	/// </summary>
	public float[] threshold = new[]{1f, 1f, 1f};

	StandController targetStand;

	public float speed = 1f;

	public CharacterHudController hudPrefab;
	public Canvas hudCanvas;
	public Renderer mentalLoadHud;

	public float mentalLoadGauge = 0.1f;
	public float mentalLoadGaugeIncreaseSpeed = 0.2f;
	public float mentalLoadGaugeDecreaseSpeed = 0.1f;
	/// <summary>
	/// Set to 1 inside a SofaArea trigger and halved every frame (1, 0.5, 0.25, 0.125), so OnSofa
	/// stays true for two frames after the trigger stops reporting.
	/// </summary>
	float onSofaLevel = 0;

	public void SetTargetStand(StandController stand)
	{
		this.targetStand = stand;
		stand.SetUser(this);
		this.agent.destination = targetStand.transform.position;
		// Each accepted task drops a resentment blob of this character's color into the room.
		currentRoom.AddResentment(this);
	}

	public void UnsetTargetStand()
	{
		this.targetStand.SetUser(null);
		this.targetStand = null;
	}

	public bool IsBusy()
	{
		return this.targetStand != null;
	}

	public override void ChangeRoom(RoomController room)
	{
		if (room == currentRoom) {
			return;
		}
		if (IsBusy()) {
			UnsetTargetStand();
		}
		// Moves the membership so that only the new room can offer this character tasks.
		currentRoom.RemoveCharacter(this);
		currentRoom = room;
		currentRoom.AddCharacter(this);
	}

	void Start()
	{
		base.Start();
		currentRoom.AddCharacter(this);
		var charaHud = Instantiate(hudPrefab, hudCanvas.transform);
		charaHud.character = this;
		charaHud.cleaningGaugeLevel = threshold[0];
		charaHud.washingDishesGaugeLevel = threshold[1];
		charaHud.GetComponent<FollowHud>().target = skins[0];
	}

	public bool OnSofa()
	{
		return onSofaLevel > 0.2;
	}

	void OnTriggerStay(Collider other)
	{
		if (other.tag == "SofaArea") {
			onSofaLevel = 1f;
		}
	}

	void Update()
	{
		if (isPaused) {
			// Cleared while dragged so that the gauge can't drop on the first frames after
			// release.
			onSofaLevel = 0f;
			return;
		}

		if (IsBusy()) {
			this.agent.destination = targetStand.transform.position;
			// A busy character's gauge climbs from at least 0.1.
			mentalLoadGauge = Mathf.Max(mentalLoadGauge, 0.1f);
			mentalLoadGauge += mentalLoadGaugeIncreaseSpeed * Time.deltaTime;
		} else {
			this.agent.destination = currentRoom.sofa.transform.position;
			if (OnSofa()) {
				mentalLoadGauge -= mentalLoadGaugeDecreaseSpeed * Time.deltaTime;
			}
		}
		this.mentalLoadGauge = Mathf.Clamp(this.mentalLoadGauge, 0f, 1f);
		base.Update();
		onSofaLevel /= 2f;
	}
}
