/*
 * Polls the InAppShop video count once a second and shows it over three lines, such as "watch",
 * "video" and "( 3 )".
 */
using UnityEngine;

public class UIUpdateVideos : MonoBehaviour {
	UILabel currentLbl;
	
	// Use this for initialization
	void Start () {
		
		currentLbl = GetComponent<UILabel>();
		InvokeRepeating("TimedUpdateLabel", 0f, 1f);
	}
	
	void TimedUpdateLabel(){
		currentLbl.text = "watch\nvideo\n( " + Singletone<InAppShop>.instance.videos.ToString() + " )";
	}
}
