/*
 * Serializable bundle linking one clip and its Audio to play, pause and stop buttons, a volume
 * slider and status text.
 */
using UnityEngine;
using Hellmade.Sound;
using UnityEngine.UI;
[System.Serializable]
public struct EazySoundDemoAudioControls
{
    public AudioClip audioclip;
    public Audio audio;
    public Button playButton;
    public Button pauseButton;
    public Button stopButton;
    public Slider volumeSlider;
    public Text pausedStatusTxt;
}
