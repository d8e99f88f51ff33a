using UnityEngine;

public class ssplay : MonoBehaviour {		
		
	
	public void bssstart(string Button)
		{
		Application.LoadLevel(Button);		
			
		}
}
