/*
 * Keeps a UI element just above the top of a target renderer's bounds by projecting that world
 * point through the main camera every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class FollowHud : MonoBehaviour {
	public Renderer target;
	public float margin = 0.1f;

	void Update()
	{
		Vector3 worldPos = target.transform.position;
		worldPos.y = target.bounds.max.y + margin;
		Vector3 pos = Camera.main.WorldToScreenPoint(worldPos);
		transform.position = pos;
	}
}
