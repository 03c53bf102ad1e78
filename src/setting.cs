/*
 * Settings screen that restores the saved control mode and sound state on start and lets the
 * player change them. Control is stored under "Control" as 0 touch, 1 steering wheel and 2 tilt,
 * and each choice also sets mobileController on the RCC_Settings instance. Sound is stored under
 * "Sound" as 0 on and 1 off, and is applied through AudioListener.volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class setting : MonoBehaviour
{

    public GameObject SoundOn;
    public GameObject SoundOf;

    public GameObject OnClickUI;
    public GameObject OnClickSteering;
    public GameObject OnClickTilt;

    public GameObject UITick;
    public GameObject SteeringTick;
    public GameObject TiltTick;

    // Start is called before the first frame update
    void Start()
    {

        // Start reuses the click handlers, so restoring a mode also re-saves it and reapplies
        // RCC_Settings; a stored value outside 0–2 leaves the ticks and controller as they were.
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            OnClickUiButton();
        }
        else if (PlayerPrefs.GetInt("Control") == 1)
        {
            OnClickSteeringButton();
        }
        else if (PlayerPrefs.GetInt("Control") == 2)
        {
            OnClickTiltButton();
        }

        // Sound values other than 0 or 1 leave the volume and toggle objects unchanged.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            OnClickSoundon();
        }
        else if (PlayerPrefs.GetInt("Sound") == 1)
        {
            OnClickSoundof();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only the tick for the chosen mode is shown.
    /// </summary>
    public void OnClickUiButton()
    {
        UITick.SetActive(true);
        SteeringTick.SetActive(false);
        TiltTick.SetActive(false);       
        PlayerPrefs.SetInt("Control", 0);
		RCC_Settings.Instance.mobileController = RCC_Settings.MobileController.TouchScreen;

    }

    public void OnClickSteeringButton()
    {
        UITick.SetActive(false);
        SteeringTick.SetActive(true);
        TiltTick.SetActive(false);      
        PlayerPrefs.SetInt("Control", 1);
		RCC_Settings.Instance.mobileController = RCC_Settings.MobileController.SteeringWheel;

    }

    public void OnClickTiltButton()
    {
        UITick.SetActive(false);
        SteeringTick.SetActive(false);
        TiltTick.SetActive(true);      
        PlayerPrefs.SetInt("Control", 2);
		RCC_Settings.Instance.mobileController = RCC_Settings.MobileController.Gyro;

    }

    public void OnClickSoundon()
    {
        // With sound on, SoundOf is shown and SoundOn is hidden, so the visible object is named
        // for the opposite of the current state.
        SoundOf.SetActive(true);
        SoundOn.SetActive(false);

        // AudioListener.volume is global, so this setting mutes or restores every sound in the
        // game.
        AudioListener.volume = 1;
        PlayerPrefs.SetInt("Sound", 0);
    }


    public void OnClickSoundof()
    {
        SoundOf.SetActive(false);
        SoundOn.SetActive(true);


        AudioListener.volume = 0;
        PlayerPrefs.SetInt("Sound", 1);
    }
}
