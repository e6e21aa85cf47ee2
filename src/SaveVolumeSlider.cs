/*
 * Binds an NGUI slider to the music volume: Start registers valueChange, asks AdManager for an
 * interstitial and loads the stored volume into the slider, and every change sets the volume on
 * GameManager and saves it. The FX type does nothing in either step.
 */
using UnityEngine;

public class SaveVolumeSlider : MonoBehaviour {
	public enum sliderType {Music, FX};
	
	public sliderType SliderType;
	
	
	UISlider slider;
	
	// Use this for initialization
	void Start () {
		slider = GetComponent<UISlider>();
		EventDelegate.Add(slider.onChange, valueChange);
		
		switch(SliderType){
		case sliderType.Music:
			Singletone<AdManager>.instance.mostrar_interstitial();
			slider.value = Singletone<GameManager>.instance.volume;
			break;
		case sliderType.FX:
			break;
		}
	}
	
	/// <summary>
	/// UIProgressBar.current is the slider that fired the change.
	/// </summary>
	public void valueChange(){
		switch(SliderType){
		case sliderType.Music:
			Singletone<GameManager>.instance.SetVolume(UIProgressBar.current.value);
			Singletone<GameManager>.instance.SaveMusicVolume();
			break;
		case sliderType.FX:
			break;
		}
	
	}
}
