/*
 * Shared base for draggable characters. It tracks the room a character belongs to, stops and
 * restarts its navigation agent around a drag, and draws an outline on its renderers that fades.
 * Highlight sets the outline width on each frame the pointer hovers, and Update halves it every
 * frame, so it fades out soon after hovering stops.
 */
using UnityEngine;
using UnityEngine.AI;


public class AbstractCharacterController : MonoBehaviour
{
	public RoomController currentRoom;
	protected NavMeshAgent agent;

	public Color color;
	public Renderer[] skins;

	protected bool isPaused = false;

	public void Pause()
	{
		this.isPaused = true;
		this.agent.isStopped = true;
	}

	public void Unpause()
	{
		this.isPaused = false;
		// The drag moved the transform directly, so the agent is warped there before it resumes.
		this.agent.Warp(transform.position);
		this.agent.isStopped = false;
	}

	public virtual void ChangeRoom(RoomController room)
	{
		if (room == currentRoom) {
			return;
		}
		currentRoom = room;
	}

	public void Highlight()
	{
		foreach (Renderer skin in skins) {
			skin.material.SetFloat("_Outline", 0.003f);
			skin.material.SetColor("_OutlineColor", color);
		}
	}

	protected void Start()
	{
		currentRoom = GetComponentInParent<RoomController>();
		this.agent = GetComponent<NavMeshAgent>();
	}

	protected void Update()
	{
		foreach (Renderer skin in skins) {
			float outline = skin.material.GetFloat("_Outline");
			skin.material.SetFloat("_Outline", outline / 2);
		}
	}
}
