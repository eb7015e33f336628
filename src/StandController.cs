/*
 * A task spot that cycles through states. Completed resets progress and schedules Needed after a
 * random delay. While Needed, its need grows and it asks the room for a worker each frame. While
 * Assigned, progress grows only when the worker is within radius, and reaching 1 releases the
 * worker and returns the spot to Completed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class StandController : MonoBehaviour
{
	enum State
	{
		Rest,
		Needed,
		Assigned,
		Completed
	}
	public TaskManager.Task task;
	State state;

	public float completed;
	public float need;
	public float completeSpeed = 0.2f;
	public float needSpeed = 0.1f;

	public float minDelay = 3f;
	public float maxDelay = 6f;

	CharacterController user;

	public StandHudController hudPrefab;
	StandHudController hud;
	public Canvas hudCanvas;
	public Renderer skin;
	public float radius = 1f;

	RoomController room;

	public bool IsNeeded() { return this.state == State.Needed; }
	/// <summary>
	/// True in every state but Assigned, including Rest and Needed.
	/// </summary>
	public bool IsCompleted() { return this.state != State.Assigned; }

	public void SetUser(CharacterController character)
	{
		this.user = character;
		// Clearing the user, as when a worker is dragged off, marks the stand Completed so that it
		// restarts its cycle.
		this.state = this.user != null ? State.Assigned : State.Completed;
	}

	void Start()
	{
		room = GetComponentInParent<RoomController>();
		this.state = State.Completed;
		hud = Instantiate(hudPrefab, hudCanvas.transform);
		hud.task = this.task;
		hud.GetComponent<FollowHud>().target = skin;
	}

	void StartNeed()
	{
		if (this.state == State.Rest) {
			this.state = State.Needed;
		}
	}

	void Update()
	{
		switch(this.state) {
			case State.Completed:
				completed = 0;
				need = 0;
				// Switching to Rest at once keeps this case from scheduling again on the next
				// frame.
				this.state = State.Rest;
				float delay = UnityEngine.Random.Range(this.minDelay, this.maxDelay);
				Invoke("StartNeed", delay);
				break;
			case State.Needed:
				need += this.needSpeed * Time.deltaTime;
				// Need keeps growing until some idle worker's threshold is within 1 of it.
				var character = room.PickCharacter(this.task, this.need);
				if (character != null) {
					character.SetTargetStand(this);
					this.state = State.Assigned;
				}
				break;
			case State.Assigned:
				if ((this.user.transform.position - this.transform.position).magnitude < this.radius) {
					this.completed += this.completeSpeed * Time.deltaTime;
					if (completed >= 1) {
						this.user.UnsetTargetStand();
						this.state = State.Completed;
					}
				}
				break;
		}
		hud.showWarning = false;
		// The HUD shows the need as a count of blinking warning signs.
		hud.gaugeLevel = need;
	}
}
