using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    //Volume Have to be handled separately, changing sound using game data is not converting the game data audio units.
    //GameData only stores between 0.01-1.0. AudioMixers use - 80 and 0 or something. 
    //Can alter the mixer value, but then can see the settings

    //Making it so we can update the texts in the Editor. This means we dont have to update the preferences everywhere
    //in the code when we have to change it. 

    [SerializeField] private AudioMixer mixer;
    [SerializeField] private Slider mainSlider;
    
    /// <summary>
    /// Must match the exposed parameter name on the mixer, or SetFloat has no effect.
    /// </summary>
    private const string MainMixerVolumeName = "MainVolume";

    /// <summary>
    /// Set up when the settings enter
    /// </summary>
    private void Start()
    {
        //Transform the volume to the MixerVolume
        float mixerVolume = Mathf.Log10(GameData.LoggedMainVolume) * 20;
        // 20 * log10 turns the linear slider value into decibels. 1 gives 0 dB, 0.5 gives about -6
        // dB, and 0.01 gives -40 dB.
        mixer.SetFloat(MainMixerVolumeName, mixerVolume); //convert the value and save it on the game data

        //Update the slider to the main volume value
        mainSlider.value = GameData.LoggedMainVolume;
    }

    /// <summary>
    /// Add Listeners
    /// </summary>
    private void OnEnable()
    {
        // Added on enable and removed on disable, so the listener is never registered twice.
        mainSlider.onValueChanged.AddListener(OnMainVolumeSliderChange);
    }
    
    /// <summary>
    /// Remove Listeners
    /// </summary>
    private void OnDisable()
    {
        mainSlider.onValueChanged.RemoveListener(OnMainVolumeSliderChange);
    }

    private void OnMainVolumeSliderChange(float value)
    {
        float mixerVolume = Mathf.Log10(value) * 20;
        mixer.SetFloat(MainMixerVolumeName, mixerVolume);
        // The linear slider value is stored, not the decibel value.
        GameData.LoggedMainVolume = value;
    }
}
