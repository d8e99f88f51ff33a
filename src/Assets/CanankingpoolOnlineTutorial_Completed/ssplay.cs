/*
 * Loads the scene named by the argument, replacing the current one.
 */
using UnityEngine;

public class ssplay : MonoBehaviour {		
		
	
	public void bssstart(string sceneName)
		{
		Application.LoadLevel(sceneName);		
			
		}
}
