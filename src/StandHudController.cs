/*
 * Blinks task icons at freq cycles per second, showing sign i only while i < gaugeLevel; e.g. 1.5
 * shows two signs during the positive half of the sine wave.
 */
using UnityEngine;
using UnityEngine.UI;


public class StandHudController : HudController
{
	public float freq = 1f;
	public float gaugeLevel;

	public Image[] warningSigns;

	public bool showWarning;
	public TaskManager.Task task;


	void Update()
	{
		bool blinkOn = Mathf.Sin(Time.timeSinceLevelLoad * 2f * Mathf.PI * freq) > 0;
		for (int i = 0; i < warningSigns.Length; i++) {
			warningSigns[i].sprite = TaskManager.Sprite(task);
			warningSigns[i].enabled = i < gaugeLevel && blinkOn;
		}
	}
}
