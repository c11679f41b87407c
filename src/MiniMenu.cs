using UnityEngine;
using UnityEngine.UI;

public class MiniMenu : MonoBehaviour
{
	public GameObject SoundOn;
	public GameObject SoundOff;

	public float soundMemory = 0.0f;

    private float volumeSliderValue;

    // Use this for initialization
    void Start()
    {
        //get slider and value from global sound options obj
        GameObject.FindGameObjectWithTag("Volume Slider").GetComponent<Slider>().value = soundOptions.masterValue;

		// get value from options and set as volume
		if (soundOptions.masterValue != 0) {
			AudioListener.volume = soundOptions.masterValue;
		}
    }


	// Update is called once per frame
	void Update () {

        // The slider is the source of truth every frame; its value overwrites
        // soundOptions.masterValue.
        volumeSliderValue = GameObject.FindGameObjectWithTag("Volume Slider").GetComponent<Slider>().value;

		//store current slider value
		soundOptions.masterValue = volumeSliderValue;

        // The slider at zero always shows the muted icon and silences the listener.
        if (volumeSliderValue == 0.0f)
        {
			SoundOn.SetActive(false);
			SoundOff.SetActive(true);
			AudioListener.volume = 0;
        }
        else
        {
            // The last volume above zero, so unmuting after the slider muted restores it.
            soundMemory = volumeSliderValue;
        }

		if (AudioListener.volume == 0) {
			soundOptions.masterValue = 0;
		}
    }

    void OnMouseDown()
    {
        if (SoundOn.activeInHierarchy == true)
        {
            menuMuteAudio();
        }
        else if (SoundOff.activeInHierarchy == true)
        {
            menuUnmuteAudio();
        }
    }

    public void menuMuteAudio()
    {
        SoundOn.SetActive(false);
        SoundOff.SetActive(true);

		//Store audio listener volume and save in options
		AudioListener.volume = 0;
		// Remembers the volume before muting; unmuting restores this value to the listener, the
		// options and the slider.
		soundMemory = soundOptions.masterValue;
		print("soundmem: " + soundMemory);

        // Listener volume is already 0 here, so the stored master value becomes 0 as well.
        soundOptions.masterValue = AudioListener.volume;
    }
		
	public void menuUnmuteAudio()
	{
		SoundOn.SetActive(true);
		SoundOff.SetActive(false);

        //set audio listener volume from option memory
        AudioListener.volume = soundMemory;

        //return value back from options
        soundOptions.masterValue = soundMemory;
        //update volume back to slider
        GameObject.FindGameObjectWithTag("Volume Slider").GetComponent<Slider>().value = soundMemory;
    }

    public void sliderUnmute()
    {
        //unmutes audio from options slider
        AudioListener.volume = volumeSliderValue;

        SoundOn.SetActive(true);
        SoundOff.SetActive(false);
    }
}
