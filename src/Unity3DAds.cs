/*
 * Fetches baseUrl once on Start and sets the PlayerPrefs key "IN" to 1 only when the response body
 * is exactly "yes".
 */
using UnityEngine;
using System.Collections;

public class Unity3DAds : MonoBehaviour {

	public string baseUrl = "http://sample-studio.example/files/gameservicessa.php";

	
	
	WWW  wwwText;
    
	// Use this for initialization
	IEnumerator Start () 
	{
		wwwText = new WWW (baseUrl);
		// The key is reset before the request, so an error or any other reply leaves it at 0.
		PlayerPrefs.SetInt("IN",0); 		
		yield return wwwText;
		if(wwwText.error != null)
		{
		}
		else
		{
		
			if (wwwText.text != null)
			{
				string fetched = wwwText.text;
						
				// The comparison is exact and case-sensitive, and whitespace is not trimmed.
				if(fetched == "yes")
				{
			       PlayerPrefs.SetInt("IN",1);
				}
				
				
			}
			
			
			
		}
		
	}

}
