using UnityEngine;
using UnityEngine.InputSystem;

public class RebindSaveLoad : MonoBehaviour
{
    public InputActionAsset actions;

    //when the controls component is enabled, it will load any saved keybinds
    public void OnEnable()
    {
        var rebinds = PlayerPrefs.GetString("rebinds");
        // An empty or missing key keeps the asset's default bindings.
        if (!string.IsNullOrEmpty(rebinds))
        {
            actions.LoadBindingOverridesFromJson(rebinds);
        }
    }

    //when the control component disables, it will save the player's current bind combo as a JSON object (so technically its a STRING)
    public void OnDisable()
    {
        // Only overrides are saved, under the same "rebinds" key read in OnEnable.
        var rebinds = actions.SaveBindingOverridesAsJson();
        PlayerPrefs.SetString("rebinds", rebinds);
    }
}
