/*
 * Intro screen that loads the main scene when the left mouse button is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class IntroController : MonoBehaviour
{

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			SceneManager.LoadScene("Scenes/MainScene");
		}
	}
}
