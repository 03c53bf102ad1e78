/*
 * Main-menu controller that seeds default PlayerPrefs keys, toggles menu objects from button
 * events, and plays click and purchase sounds through one AudioSource. Other screens set the
 * static PlayBuySound flag to request the purchase sound, and Update consumes it on the next
 * frame. If a "Next" value of 1 is stored, Start opens the vehicle selection instead of the main
 * menu and clears the value, so this happens only once.
 */
using UnityEngine.SceneManagement;
using UnityEngine;



public class MainUtill : MonoBehaviour
{
	public GameObject animatedLoading;
	public AudioSource AS;
    /// <summary>
    /// Index 0 holds the button click clip and index 1 the purchase clip, so at least two clips are
    /// needed.
    /// </summary>
    public AudioClip[] ACC = new AudioClip[0];
    public GameObject VehicalSelection;
    public GameObject mainmenu;
    public GameObject shopobj;
    public GameObject BlackScreen;
    public GameObject Setting;
    public GameObject Exit;
    public GameObject AllVehcialsADD;
    public GameObject ALLLevelsADD;

    /// <summary>
    /// Set by VehicalSelection.OnclickBuy. Because the field is static, the buying screen needs no
    /// reference to this component.
    /// </summary>
    public static bool PlayBuySound;

  
    void Start()
    {

        if (PlayerPrefs.GetInt("Next") == 1)
        {
            PlayerPrefs.SetInt("Next", 0);
            mainmenu.SetActive(false);
            VehicalSelection.SetActive(true);
            ALLLevelsADD.SetActive(true);
        }


        // Each key is written only when it is missing, so saved progress, settings and coins
        // survive later launches.
        if (!PlayerPrefs.HasKey("ASD119"))
        {
            PlayerPrefs.SetInt("ASD119", 0);
        }

        if (!PlayerPrefs.HasKey("Control"))
        {
            PlayerPrefs.SetInt("Control", 0);
        }
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 0);
        }

        if (!PlayerPrefs.HasKey("VS"))
        {
            PlayerPrefs.SetInt("VS", 0);
        }
        if (!PlayerPrefs.HasKey("MS"))
        {
            PlayerPrefs.SetInt("MS", 0);
        }
        if (!PlayerPrefs.HasKey("ML"))
        {
            PlayerPrefs.SetInt("ML", 0);
        }

        // Both branches write 1, so vehicle 0 is always marked owned, whatever was stored before.
        if (PlayerPrefs.HasKey("V0L"))
        {
            PlayerPrefs.SetInt("V0L", 1);
        }
        else
        {
            PlayerPrefs.SetInt("V0L", 1);
        }

        // V1L–V7L start unowned (0); VehicalSelection builds the same "V" + index + "L" keys to
        // read and set ownership.
        if (!PlayerPrefs.HasKey("V1L"))
        {
            PlayerPrefs.SetInt("V1L", 0);
        }
        if (!PlayerPrefs.HasKey("V2L"))
        {
            PlayerPrefs.SetInt("V2L", 0);
        }
        if (!PlayerPrefs.HasKey("V3L"))
        {
            PlayerPrefs.SetInt("V3L", 0);
        }
        if (!PlayerPrefs.HasKey("V4L"))
        {
            PlayerPrefs.SetInt("V4L", 0);
        }
        if (!PlayerPrefs.HasKey("V5L"))
        {
            PlayerPrefs.SetInt("V5L", 0);
        }
        if (!PlayerPrefs.HasKey("V6L"))
        {
            PlayerPrefs.SetInt("V6L", 0);
        }
        if (!PlayerPrefs.HasKey("V7L"))
        {
            PlayerPrefs.SetInt("V7L", 0);
        }

        if (!PlayerPrefs.HasKey("Mission"))
        {
            PlayerPrefs.SetInt("Mission", 0);
        }
        if (!PlayerPrefs.HasKey("PlayerCoins"))
        {
            PlayerPrefs.SetInt("PlayerCoins", 0);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (PlayBuySound)
        {
            // The flag is cleared before the clip plays, so one request plays the sound only once.
            PlayBuySound = false;
            OnBuySound();
        }
    }

    public void DisableGameObject(GameObject Target)
    {
        Target.SetActive(false);
    }

    public void EnableGameObject(GameObject Target)
    {
        Target.SetActive(true);
    }
    public void OnClickExit()
    {
        Exit.SetActive(true);
    }
    public void OnClickSetting()
    {
        Setting.SetActive(true);
       
    }


    public void OnClickMoreGames()
    {

    }

    public void OnClickRatesUs()
    {

    }
    public void OnClickYes()
    {
        Application.Quit();
    }

    public void OnBtnClickSound()
    {
        // Replaces whatever clip the shared source was playing.
        AS.clip = ACC[0];
        AS.Play();
    }
    public void OnBuySound()
    {
        AS.clip = ACC[1];
        AS.Play();
    }

    public void OnClickShop()
    {
        shopobj.SetActive(true);
    }
    /// <summary>
    /// Same as OnClickShop, but also shows animatedLoading.
    /// </summary>
    public void ShowShopFromVehicle()
    {
		animatedLoading.SetActive (true);
        shopobj.SetActive(true);
    }
    public void OnExitShop()
    {
		animatedLoading.SetActive (true);
        shopobj.SetActive(false);
    }
    public void ShowAdds(GameObject obj)
    {
        obj.SetActive(true);
    }

}
