/*
 * Steers a cleaning character toward resentment blobs in its room. Each frame it sends the agent
 * to a target marker. It picks a new marker when it gets there, when the marker lies outside its
 * room, or when it has barely moved for more than holdLimit frames.
 */
using UnityEngine;
using UnityEngine.AI;


public class CharaCleanController : AbstractCharacterController
{
	public Transform target;
	public Animator anim;

	Vector3 holdPos;
	int holdCount;
	float holdThreshold = 0.1f;
	public int holdLimit = 60;

	public bool isStopped = false;


	void Start()
	{
		base.Start();
	}

	void Update()
	{
		agent.destination = target.position;

		bool isClose = Vector3.Distance(target.position, transform.position) < 0.5f;
		anim.SetBool("isWalking", !isClose && !isStopped);

		bool isOutside = Picker.RoomUnder(target.position + new Vector3(0, 100, 0)).room != currentRoom;
		// Counts the frames spent within holdThreshold of the last anchor spot while still far
		// from the target; any larger move resets the anchor and the count.
		if (!isClose && Vector3.Distance(transform.position, holdPos) < holdThreshold) {
			holdCount += 1;
		} else {
			holdPos = transform.position;
			holdCount = 0;
		}
		isStopped = holdCount > holdLimit;
		if (isClose || isOutside || isStopped) {
			FindNextMove();
		}
		base.Update();
	}

	void FindNextMove()
	{
		Vector3 goal = currentRoom.FindResentmentBlob();

		// FindResentmentBlob reports y = -1000 when no blob is left, and the old target is then
		// kept.
		if (goal.y < -100) {
			return;
		}
		float t = 100;
		float adjust = 50;
		Picker.RoomHit hit = new Picker.RoomHit();
		// Searches along the ray from the character through the goal for the farthest point still
		// over this room. t starts at 100; each miss lowers it and each hit raises it, by a step
		// that halves from 50 to 25, 12.5 and so on. Every hit moves the target to that point.
		for (int i = 0; i < 20; i++) {
			hit = Picker.RoomUnder(transform.position + (goal - transform.position) * t + new Vector3(0, 100, 0));
			if (hit.room != currentRoom) {
				t -= adjust;
			} else {
				t += adjust;
				target.position = hit.position;
			}
			adjust /= 2;
		}
		holdCount = 0;
	}
}
