/*
 * Lets the player drag characters between rooms with the mouse. Each frame it outlines the hovered
 * character, starts a drag on press and ends it on release. While dragging, the character follows
 * the floor point under the cursor, and a marker shows the room spot below. On release the
 * character changes to the last room found, moves to that spot and restarts its agent. The
 * cleaning character also uses RoomUnder.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Picker : MonoBehaviour
{
	public GameObject targetPrefab;
	public float draggedCharacterUpOffset = -0.5f;
	GameObject currentTarget = null;
	AbstractCharacterController draggedCharacter;
	private RoomController targetRoom;
	private Vector3 targetPosition;

	void Update()
	{
		var character = GetHoveredCharacter();
		if (character != null) {
			character.Highlight();
		}
		if (Input.GetMouseButtonDown(0) && character != null) {
			StartDrag(character);
		}
		if (Input.GetMouseButtonUp(0)) {
			StopDrag();
		}
		if (IsDragging()) {
			Vector3 pos = DragPosition();
			// DragPosition gives y = -1000 when the cursor misses the floor, and nothing moves
			// then.
			if (pos.y >= -100) {
				var roomHit = RoomUnder(pos);
				if (roomHit.room != null) {
					this.targetRoom = roomHit.room;
					this.targetPosition = roomHit.position;
					if (this.currentTarget == null) {
						this.currentTarget = Instantiate(targetPrefab, this.targetPosition, Quaternion.identity);
					}
					this.currentTarget.transform.position = this.targetPosition;
				}
				draggedCharacter.transform.position = pos + Vector3.up * draggedCharacterUpOffset;
			}
		}
	}

	bool IsDragging()
	{
		return draggedCharacter != null;
	}

	Vector3 DragPosition()
	{
		// mouseRayの取得
		var mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		// レイのヒット判定
		RaycastHit hit;
		int layerMask = 1 << 10; // 10: Floor
		if (Physics.Raycast(mouseRay, out hit, Mathf.Infinity, layerMask)) {
			// ヒットした座標を返す
			return hit.point;
		}
		// A y below -100 means there was no floor hit; callers test against -100.
		return new Vector3(0, -1000, 0);
	}

	public static RoomHit RoomUnder(Vector3 pos)
	{
		RaycastHit hit;
		int layerMask = 1 << 11; // 11: Room
		var ret = new RoomHit();
		ret.room = null;
		// Casts straight down onto the Room layer; with no hit, room stays null and position stays
		// zero.
		if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, layerMask)) {
			ret.room = hit.transform.GetComponent<RoomController>();
			ret.position = hit.point;
		}
		return ret;
	}

	AbstractCharacterController GetHoveredCharacter()
	{
		var mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		int layerMask = 1 << 9; // 9: Chara
		if (Physics.Raycast(mouseRay, out hit, Mathf.Infinity, layerMask)) {
			return hit.transform.GetComponent<AbstractCharacterController>();
		}
		return null;
	}

	void StartDrag(AbstractCharacterController character)
	{
		this.draggedCharacter = character;
		this.draggedCharacter.Pause();
		// Starts as the current room and spot so a drop without hovering a room leaves both unchanged.
		this.targetRoom = this.draggedCharacter.currentRoom;
		this.targetPosition = this.draggedCharacter.transform.position;
	}

	void StopDrag()
	{
		if (!IsDragging()) {
			return;
		}
		// ChangeRoom runs before Unpause, so a worker releases its stand and updates its room
		// membership before its agent restarts.
		draggedCharacter.ChangeRoom(targetRoom);
		draggedCharacter.transform.position = this.targetPosition;
		draggedCharacter.Unpause();
		this.draggedCharacter = null;
		// The marker exists only if a room was hovered during this drag.
		if (this.currentTarget != null) {
			Destroy(this.currentTarget);
		}
	}

	public struct RoomHit
	{
		public RoomController room;
		public Vector3 position;
	}
}
