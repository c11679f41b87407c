/*
 * Loads soundOptions.musicValue into the tagged music slider and the music in Start, writes the
 * slider back every frame, and keeps the sound-on and sound-off icons matched to the music's mute
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class optionsMenu : MonoBehaviour
{
	public GameObject SoundOn;
	public GameObject SoundOff;
	public AudioSource MenuMusic;
    private float volumeSliderValue;

    void Start()
    {
        GameObject.FindGameObjectWithTag("Options Music Slider").GetComponent<Slider>().value = soundOptions.musicValue;
        MenuMusic.volume = soundOptions.musicValue;
    }

	void Update()
	{
        volumeSliderValue = GameObject.FindGameObjectWithTag("Options Music Slider").GetComponent<Slider>().value;
        soundOptions.musicValue = volumeSliderValue;

        if (volumeSliderValue == 0)
		{
			SoundOn.SetActive (false);
			SoundOff.SetActive (true);
			MenuMusic.mute = true;
		}

        // While muted, the stored level is forced to 0, so the next Start here opens the slider
        // and the music at zero.
        if(MenuMusic.mute)
        {
            soundOptions.musicValue = 0f;
        }
        
    }

	void OnMouseDown () 
	{
		// A click flips mute according to which icon is showing.
		if (SoundOn.activeInHierarchy)
		{
			menuMuteAudio ();
		}
		else if(SoundOff.activeInHierarchy)
		{
			menuUnmuteAudio ();
		}
	}

	public void menuMuteAudio()
	{
		SoundOn.SetActive (false);
		SoundOff.SetActive (true);
		MenuMusic.mute = true;
	}

	public void menuUnmuteAudio()
	{
		SoundOn.SetActive (true);
		SoundOff.SetActive (false);
		MenuMusic.mute = false;
	}

	public void sliderUnmuteAudio()
	{
		MenuMusic.mute = false;
		SoundOn.SetActive (true);
		SoundOff.SetActive (false);
	}
}
