/*
 * Links a UI slider to an FMOD bus volume, treating the slider's maxValue as full volume.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class VolumeSoundChanger : MonoBehaviour
{
    public Slider slider;
    public string busPath = "";
    private Bus bus;
    
    void Start()
    {
        if (busPath != "")
        {
            bus = RuntimeManager.GetBus(busPath);
        }

        // Example: with maxValue 10 and a bus volume of 0.5, the slider starts at 5.
        bus.getVolume(out var newVal);
        slider.value = newVal * slider.maxValue;
        UpdateSliderOutput();
    }

    public void UpdateSliderOutput()
    {
        bus.setVolume(slider.value / slider.maxValue);
    }
}
