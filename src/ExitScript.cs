using UnityEngine;

//Adding this to the scene will close the application when you release the ESC key.  (Useful for building to desktop)

public class ExitScript : MonoBehaviour {
 

	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Application.Quit is ignored in the Editor, so this acts only in builds.
			Application.Quit();
		}
	}
}
