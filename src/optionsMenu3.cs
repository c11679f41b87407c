/*
 * Single-source form of the effects menu: the tagged effects slider sets soundOptions.effectValue
 * each frame, zero mutes the source and flips the icons, and a click toggles mute.
 */
using UnityEngine;
using UnityEngine.UI;

public class optionsMenu3 : MonoBehaviour
{
	public GameObject EffectsOn;
	public GameObject EffectsOff;
	public AudioSource SoundEffects;
    private float effectsSliderValue;

    void Start()
    {
        // Loads the stored level into the slider and the source when the menu starts.
        GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value = soundOptions.effectValue;
        SoundEffects.volume = soundOptions.effectValue;
    }

    void Update()
	{
        effectsSliderValue = GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value;
        soundOptions.effectValue = effectsSliderValue;

        if (effectsSliderValue == 0)
		{
			EffectsOn.SetActive (false);
			EffectsOff.SetActive (true);
			SoundEffects.mute = true;
		}
        // While muted, the stored level is forced to 0, overriding the slider value written just
        // above.
        if (SoundEffects.mute)
        {
            soundOptions.effectValue = 0f;
        }
    }

	void OnMouseDown () 
	{
		if (EffectsOn.activeInHierarchy)
		{
			menuMuteEffects ();
		}
		else if(EffectsOff.activeInHierarchy)
		{
			menuUnmuteEffects ();
		}
	}

	public void menuMuteEffects()
	{
		EffectsOn.SetActive (false);
		EffectsOff.SetActive (true);
		SoundEffects.mute = true;
    }

	public void menuUnmuteEffects()
	{
		EffectsOn.SetActive (true);
		EffectsOff.SetActive (false);
		SoundEffects.mute = false;
    }

    public void sliderUnmuteEffects()
	{
        SoundEffects.mute = false;
        EffectsOn.SetActive (true);
		EffectsOff.SetActive (false);
	}
}
