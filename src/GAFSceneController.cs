/*
 * Loads named demo scenes on request, and loads "Main" on a left-click release in any other scene.
 */
using UnityEngine;

public class GAFSceneController : MonoBehaviour 
{
	public void RunDemoScene(string _SceneName)
	{
		Application.LoadLevel(_SceneName);
	}
	
	private void Update()
	{
		if ( Input.GetMouseButtonUp(0) && Application.loadedLevelName != "Main" )
		{
			Application.LoadLevel("Main");
		}
	}
}
