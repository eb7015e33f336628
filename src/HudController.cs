/*
 * Base for HUDs. UpdateGauge sizes a gauge image to a fraction of its background's width and
 * shifts it so their left edges align; e.g. level 0.5 on a background 100 wide gives width 50,
 * centred 25 left of the background.
 */
using UnityEngine;
using UnityEngine.UI;


public class HudController : MonoBehaviour
{
	protected void UpdateGauge(Image background, Image gauge, float gaugeLevel)
	{
		var size = gauge.rectTransform.sizeDelta;
		size.x = background.rectTransform.sizeDelta.x * gaugeLevel;
		gauge.rectTransform.sizeDelta = size;
		var pos = background.rectTransform.anchoredPosition;
		pos.x = pos.x - background.rectTransform.sizeDelta.x / 2 + size.x / 2;
		gauge.rectTransform.anchoredPosition = pos;
	}
}
