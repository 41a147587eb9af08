using Febucci.UI;
using UnityEngine;

public class Starter19XX : MonoBehaviour
{

    public TextAnimatorPlayer typewriter;

    public void OnEnable()
    {
        // Types the text each time the object is enabled.
        typewriter.ShowText("19XX");

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
