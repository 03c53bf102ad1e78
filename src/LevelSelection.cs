/*
 * Drives a level-select screen of twenty mission buttons split over two panels. On start it reads
 * saved coins and the highest unlocked mission from PlayerPrefs, disables the buttons beyond that
 * mission and hides a child marker on the rest. The left and right handlers swap panels and scale
 * the matching half of the buttons back in with LeanTween. Choosing a mission saves its index
 * under "MS" and loads build scene 1, while Next and Back fade a black overlay to opaque and
 * switch Current for another screen object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LevelSelection : MonoBehaviour
{
    public GameObject Current;
    public GameObject Next;
    public GameObject Back;
    public GameObject BlackScreen;
    public GameObject loading;
	public GameObject Panel1;
	public GameObject Panel2;
	public GameObject animatedLoading;
	/// <summary>
	/// Start and the panel handlers index this array from 0 to 19, so it must hold at least twenty
	/// entries; buttons 0–9 are scaled back with Panel1 and 10–19 with Panel2.
	/// </summary>
	public GameObject[] Buttons = new GameObject[0];

	int PlayerCoin=0;
	public Text userCoin;

    /// <summary>
    /// Highest mission index the player may open, read from the "Mission" key; buttons 0 through
    /// this index stay clickable.
    /// </summary>
    int missionUnlocked = 0;

	void OnEnable()
	{
		// Fades the overlay to transparent over 0.25 s; the Invoke below waits the same 0.25 s, so
		// the overlay is switched off only after the fade has finished.
		LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0f, 0.25f);
		Invoke("DisableBlackScreen", 0.25f);


		// Coins are re-read on every enable, not only in Start, so the count is current when this
		// screen is shown again after coins were spent or earned.
		PlayerCoin = PlayerPrefs.GetInt("PlayerCoins");
		userCoin.text = PlayerCoin.ToString();


		// Each button gets a shrink tween and then a grow tween to full size, both 0.2 s long and
		// both started in the same frame.
		for (int i = 0; i < Buttons.Length; i++) {
			LeanTween.scale(Buttons [i], Vector3.zero, 0.2f);
		}

		for (int i = 0; i < Buttons.Length; i++) {
			LeanTween.scale(Buttons[i], Vector3.one,0.2f);
		}

	}
	void DisableBlackScreen()
	{
		BlackScreen.SetActive(false);
	}



    /// <summary>
    /// Start runs as a coroutine: it reads progress first and waits 0.1 s before applying the
    /// locks.
    /// </summary>
    IEnumerator Start()
    {
        PlayerCoin = PlayerPrefs.GetInt("PlayerCoins");
        userCoin.text = PlayerCoin.ToString();


        missionUnlocked = PlayerPrefs.GetInt("Mission");
        yield return new WaitForSeconds(0.1f);

       

        // Counts down from the last button (19) to missionUnlocked + 1 and disables only the
        // Button component, so the object stays visible; for example, Mission = 3 disables buttons
        // 4–19.
        for (int i = 19; i > missionUnlocked; i--)
        {
            Buttons[i].GetComponent<Button>().enabled = false;
        }

        // Hides child 1 of each button from 0 through missionUnlocked inclusive; with Mission = 3
        // that is buttons 0–3. Each of these buttons needs at least two children.
        for (int i = 0; i < missionUnlocked + 1; i++)
        {
            Buttons[i].transform.GetChild(1).gameObject.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnClickNext()
    {
        // Hides this screen, shows the overlay at its current alpha, starts fading it to opaque,
        // and activates Next, all in the same frame.
        Current.SetActive(false);
        BlackScreen.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.25f);
        Next.SetActive(true);
    }
    public void OnClickBack()
    {
        Current.SetActive(false);
        BlackScreen.SetActive(true);
        // Unlike OnClickNext, going back also shows the animatedLoading object.
        animatedLoading.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.25f);
        Back.SetActive(true);
    }

	public void OnClickRight()
	{
		// Shrinks all twenty buttons, then grows only 10–19 back, so Panel1's half stays at zero
		// scale until OnClickLeft or the next OnEnable restores it.
		Panel1.SetActive (false);

		for (int i = 0; i < Buttons.Length; i++) {
			LeanTween.scale(Buttons [i], Vector3.zero, 0.2f);
		}

		Panel2.SetActive (true);

		for (int i = 10; i < 20; i++) {
			LeanTween.scale(Buttons[i], Vector3.one,0.2f);
		}

	}

	public void OnClickLeft()
	{
		// Mirror of OnClickRight: after shrinking all twenty buttons it grows only buttons 0–9
		// back.
		Panel2.SetActive (false);

		for (int i = 0; i < Buttons.Length; i++) {
			LeanTween.scale(Buttons [i], Vector3.zero, 0.2f);
		}

		Panel1.SetActive (true);

		for (int i = 0; i < 10; i++) {
			LeanTween.scale(Buttons[i], Vector3.one,0.2f);
		}
	}

	/// <summary>
	/// Expects the button's string argument to be "0" to "19"; the matching block shows the loading
	/// object, stores that number as "MS" and loads build-index scene 1. Any other string matches
	/// no block and does nothing. LoadScene does not stop this method, so the remaining comparisons
	/// still run, but none can match a second time.
	/// </summary>
	public void OnClickPlayMission(string mission)
        {
        if (mission == "0")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 0);
            SceneManager.LoadScene(1);
        }
        if (mission == "1")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 1);
            SceneManager.LoadScene(1);
        }
        if (mission == "2")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 2);
            SceneManager.LoadScene(1);
        }
        if (mission == "3")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 3);
            SceneManager.LoadScene(1);
        }
        if (mission == "4")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 4);
            SceneManager.LoadScene(1);
        }
        if (mission == "5")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 5);
            SceneManager.LoadScene(1);
        }
        if (mission == "6")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 6);
            SceneManager.LoadScene(1);
        }
        if (mission == "7")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 7);
            SceneManager.LoadScene(1);
        }
        if (mission == "8")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 8);
            SceneManager.LoadScene(1);
        }
        if (mission == "9")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 9);
            SceneManager.LoadScene(1);
        }
        if (mission == "10")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 10);
            SceneManager.LoadScene(1);
        }
        if (mission == "11")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 11);
            SceneManager.LoadScene(1);
        }

        if (mission == "12")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 12);
            SceneManager.LoadScene(1);
        }

        if (mission == "13")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 13);
            SceneManager.LoadScene(1);
        }

        if (mission == "14")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 14);
            SceneManager.LoadScene(1);
        }

        if (mission == "15")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 15);
            SceneManager.LoadScene(1);
        }

        if (mission == "16")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 16);
            SceneManager.LoadScene(1);
        }

        if (mission == "17")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 17);
            SceneManager.LoadScene(1);
        }

        if (mission == "18")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 18);
            SceneManager.LoadScene(1);
        }

        if (mission == "19")
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("MS", 19);
            SceneManager.LoadScene(1);
        }
    }
}
