using UnityEngine;
using UnityEngine.SceneManagement;

public class SelecMenuController : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadDice()
	{	
		// Must match a scene name in the build settings.
		SceneManager.LoadScene("DiceScene");

	}

	public void LoadWormhole()
	{	
		SceneManager.LoadScene("WormholeScene");

	}
}
