/*
 * Writes the tagged effects slider into soundOptions.effectValue every frame and mutes or unmutes
 * five effect AudioSources together, switching the on and off icons to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class optionsMenu2 : MonoBehaviour
{
	public GameObject EffectsOn;
	public GameObject EffectsOff;
	public AudioSource SoundEffects;
    public AudioSource SoundEffects2;
    public AudioSource SoundEffects3;
    public AudioSource SoundEffects4;
    public AudioSource SoundEffects5;
    private float effectsSliderValue;

    void Start()
    {
        // Pushes the stored level into the slider and all five sources, so the menu opens at the
        // level last saved.
        GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value = soundOptions.effectValue;
        SoundEffects.volume = soundOptions.effectValue;
        SoundEffects2.volume = soundOptions.effectValue;
        SoundEffects3.volume = soundOptions.effectValue;
        SoundEffects4.volume = soundOptions.effectValue;
        SoundEffects5.volume = soundOptions.effectValue;
    }

    void Update()
	{
        effectsSliderValue = GameObject.FindGameObjectWithTag("Options Effect Slider").GetComponent<Slider>().value;
        soundOptions.effectValue = effectsSliderValue;

        // A slider at zero mutes all five sources and shows the off icon, as menuMuteEffects does.
        if (effectsSliderValue == 0)
		{
			EffectsOn.SetActive (false);
			EffectsOff.SetActive (true);
			SoundEffects.mute = true;
            SoundEffects2.mute = true;
            SoundEffects3.mute = true;
            SoundEffects4.mute = true;
            SoundEffects5.mute = true;
        }

        // Only the first source is checked, which stands for all five since every method here
        // mutes or unmutes them together; while muted, the stored level is forced to 0.
        if(SoundEffects.mute)
        {
            soundOptions.effectValue = 0f;
        }
	}

	void OnMouseDown () 
	{
		// A click toggles by whichever icon is active.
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
        SoundEffects2.mute = true;
        SoundEffects3.mute = true;
        SoundEffects4.mute = true;
        SoundEffects5.mute = true;
    }

	public void menuUnmuteEffects()
	{
		EffectsOn.SetActive (true);
		EffectsOff.SetActive (false);
		SoundEffects.mute = false;
        SoundEffects2.mute = false;
        SoundEffects3.mute = false;
        SoundEffects4.mute = false;
        SoundEffects5.mute = false;
    }

    public void sliderUnmuteEffects()
	{
        SoundEffects.mute = false;
        SoundEffects2.mute = false;
        SoundEffects3.mute = false;
        SoundEffects4.mute = false;
        SoundEffects5.mute = false;
        EffectsOn.SetActive (true);
		EffectsOff.SetActive (false);
	}
}
