/*
 * Plays the ending: starts the music event, waits 4 seconds before playing the timeline, then 2
 * seconds later switches the music to finaleSongChoice. The public methods set the music state
 * back to 0 or load the Main Menu scene in place of the current one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;
using UnityEngine.Windows;
using FMODUnity;
using FMOD.Studio;

public class CoroutineEnding : MonoBehaviour
{
    public PlayableDirector _director;
    public EventInstance _bgMusic;
    public int finaleSongChoice;
    
    private void Start()
    {
        StartCoroutine(StartTimeline());

        _bgMusic = RuntimeManager.CreateInstance("event:/Music/Music");
        _bgMusic.start();
        _bgMusic.release();
    }

    public IEnumerator StartTimeline()
    {
        yield return new WaitForSeconds(4f);
        _director.Play();
        yield return new WaitForSeconds(2f);
        
        _bgMusic.setParameterByName("Music_State", finaleSongChoice);
    }
    
    
    //Go to main menu
    public void GoToMainMenu()
    {
        SceneManager.LoadSceneAsync("Main Menu", LoadSceneMode.Single);
    }

    public void ChangeMusicState()
    {
        Debug.Log("start fading out baby");
        _bgMusic.setParameterByName("Music_State", 0);
    }
}
