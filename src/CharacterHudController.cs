/*
 * Per-character HUD. Start tints the cleaning and dish-washing dot rows with the character's color
 * and gives the character's mental-load renderer its own material. Update shows as many dots as
 * each threshold and passes the gauge value and the rising and falling flags to that material.
 */
using UnityEngine;
using UnityEngine.UI;


public class CharacterHudController : HudController
{
	public float cleaningGaugeLevel;
	public float washingDishesGaugeLevel;

	public Image[] washingDots;
	public Image[] cleaningDots;
	public CharacterController character;

	Renderer mentalLoad;


	void Start()
	{
		Sprite sprite = TaskManager.Sprite(TaskManager.Task.Cleaning);
		foreach (Image dot in cleaningDots) {
			dot.color = new Color(character.color.r, character.color.g, character.color.b);
			dot.sprite = sprite;
		}
		sprite = TaskManager.Sprite(TaskManager.Task.WashingDishes);
		foreach (Image dot in washingDots) {
			dot.color = new Color(character.color.r, character.color.g, character.color.b);
			dot.sprite = sprite;
		}
		mentalLoad = character.mentalLoadHud;
		// The material is copied so that setting one character's color doesn't recolor others
		// sharing it.
		mentalLoad.material = Instantiate(mentalLoad.material);
		mentalLoad.material.SetColor("_CharacterColor", character.color);
	}

	void Update()
	{
		for (int i = 0; i < washingDots.Length; i++) {
			// Dot i shows when i < level, e.g. a level of 2.5 shows dots 0, 1 and 2.
			washingDots[i].enabled = i < washingDishesGaugeLevel;
		}
		for (int i = 0; i < cleaningDots.Length; i++) {
			cleaningDots[i].enabled = i < cleaningGaugeLevel;
		}
		mentalLoad.material.SetFloat("_Value", character.mentalLoadGauge);
		mentalLoad.material.SetFloat("_Decreasing", character.OnSofa() && !character.IsBusy() ? 1 : 0);
		mentalLoad.material.SetFloat("_Increasing", character.IsBusy() ? 1 : 0);
	}
}
