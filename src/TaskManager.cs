/*
 * Scene-wide holder of one sprite and one color per Task, indexed by the enum value. The static
 * accessors reach it through a lazy singleton that finds an existing TaskManager in the scene or
 * else creates one on a new object.
 */
using UnityEngine;


public class TaskManager : MonoBehaviour
{
	static TaskManager s_Instance;

	public enum Task
	{
		Cleaning,
		WashingDishes,
		Market
	}

	public Sprite[] sprites = new Sprite[3];
	public Color[] colors = new[]{
		new Color(37f / 255f, 131f / 255f, 197f / 255f),
		new Color(153f / 255f, 35f / 255f, 0f / 255f),
		new Color(0f / 255f, 0f / 255f, 255f / 255f),
	};

	public static Sprite Sprite(Task task)
	{
		return instance.sprites[(int)task];
	}

	public static Color Color(Task task)
	{
		return instance.colors[(int)task];
	}

	public static TaskManager instance
	{
		get
		{
			if ( s_Instance == null )
			{
				s_Instance = FindObjectOfType(typeof(TaskManager)) as TaskManager;
			}

			if ( s_Instance == null )
			{
				s_Instance = (new GameObject("TaskManager")).AddComponent<TaskManager>();
			}

			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		// Clearing the cache makes the getter search again on its next use.
		s_Instance = null;
	}
}
