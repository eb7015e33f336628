/*
 * Holds a room's stands, sofa, worker characters and resentment blobs grouped by color. Stands ask
 * it for a worker through PickCharacter, and each accepted task adds a blob through AddResentment,
 * which then cancels blobs shared across colors. FindResentmentBlob gives cleaners a random live
 * blob to head for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class RoomController : MonoBehaviour
{
	public StandController[] stands;
	public Transform sofa;

	public ResentmentController resentmentPrefab;
	Dictionary<Color, List<ResentmentController>> resentments;
	HashSet<CharacterController> characters;

	void Awake()
	{
		this.resentments = new Dictionary<Color, List<ResentmentController>>();
		this.characters = new HashSet<CharacterController>();
	}

	public void AddCharacter(CharacterController character)
	{
		this.characters.Add(character);
	}

	public void RemoveCharacter(CharacterController character)
	{
		this.characters.Remove(character);
	}

	public Vector3 FindResentmentBlob()
	{
		var positions = new List<Vector3>();
		foreach (var color in resentments.Keys) {
			// Dying blobs are removed after the loop, since removing from a list while enumerating
			// it throws.
			HashSet<ResentmentController> dying = new HashSet<ResentmentController>();
			foreach (var resentment in resentments[color]) {
				if (resentment.WillDie) {
					dying.Add(resentment);
					continue;
				}
				positions.Add(resentment.transform.position);
			}
			foreach (var resentment in dying) {
				resentments[color].Remove(resentment);
			}
		}
		if (positions.Count == 0) {
			// A y below -100 tells the cleaner that no blob is left.
			return new Vector3(0, -1000, 0);
		}
		var index = UnityEngine.Random.Range(0, positions.Count);
		return positions[index];
	}

	/// <summary>
	/// The first pass finds the lowest threshold among idle characters and how many share it; the
	/// second returns a random one of those tied characters. E.g. idle thresholds 1, 1 and 2 give
	/// minThreshold 1 and minCount 2, and index 0 or 1 picks either tied character.
	/// </summary>
	public CharacterController PickCharacter(TaskManager.Task task, float need)
	{
		float minThreshold = -1f;
		int minCount = 0;
		foreach (var character in characters) {
			if (!character.IsBusy()) {
				float threshold = character.threshold[(int)task];
				if (minThreshold < 0 || threshold < minThreshold) {
					minThreshold = threshold;
					minCount = 1;
				} else if (threshold == minThreshold) {
					minCount += 1;
				}
			}
		}
		// No one is picked until need rises past the threshold minus 1. With no idle character,
		// the second loop skips every entry and returns null.
		if (minThreshold > need + 1f) {
			return null;
		}
		int index = UnityEngine.Random.Range(0, minCount);
		int cur = 0;
		foreach (var character in this.characters) {
			if (character.threshold[(int)task] > minThreshold || character.IsBusy()) {
				continue;
			}
			if (cur == index) {
				return character;
			}
			cur += 1;
		}
		return null;
	}

	public Color NewColor()
	{
		return Color.HSVToRGB(UnityEngine.Random.Range(0f, 1f), 1, 1);
	}

	public void AddResentment(CharacterController character)
	{
		var pos = character.transform.position;
		pos.y += 0.5f;
		// An angle in [0, π] puts the blob on the +z half of a circle of radius 0.5, half a unit
		// up.
		float angle = UnityEngine.Random.Range(0f, Mathf.PI);
		pos.x += 0.5f * Mathf.Cos(angle);
		pos.z += 0.5f * Mathf.Sin(angle);
		var newResentment = Instantiate(resentmentPrefab, pos, Quaternion.identity);
		newResentment.SetColor(character.color);
		if (!resentments.ContainsKey(character.color)) {
			resentments[character.color] = new List<ResentmentController>();
		}
		resentments[character.color].Add(newResentment);
		CleanResentment();
	}

	/// <summary>
	/// Finds the fewest blobs held by any character in the room (0 if one has none), then kills
	/// that many of the oldest blobs of every color, including colors of characters elsewhere. E.g.
	/// red 3 and blue 1, with red and blue present, removes one of each, leaving red 2.
	/// </summary>
	void CleanResentment()
	{
		int minCount = -1;
		foreach (var character in characters) {
			if (!resentments.ContainsKey(character.color)) {
				minCount = 0;
			} else if (minCount == -1) {
				minCount = resentments[character.color].Count;
			} else {
				minCount = Mathf.Min(minCount, resentments[character.color].Count);
			}
		}
		for (int i = 0; i < minCount; i++) {
			foreach (var color in resentments.Keys) {
				if (resentments[color].Count == 0) {
					continue;
				}
				resentments[color][0].Kill();
				resentments[color].RemoveAt(0);
			}
		}
	}
}
