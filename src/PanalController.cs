/*
 * Screen panel that, when enabled, restores normal time scale and fades a black overlay out. On
 * Next it fades the overlay in, activates the next screen and turns Current off 0.1 s later. It
 * also opens external store pages.
 */
using UnityEngine;



public class PanalController : MonoBehaviour
{
    public GameObject Current;
    public GameObject Next;
    public GameObject Back;
    public GameObject BlackScreen;
	public GameObject animatedLoading;

    void OnEnable()
    {
		// Invoke delays run in scaled time, so with a time scale of 0 DisableBlackScreen would
		// never fire; resetting to 1 lets the fade finish and the overlay turn off.
		Time.timeScale = 1;
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0f, 0.25f);
        Invoke("DisableBlackScreen", 0.25f);
    }
    void DisableBlackScreen()
    {
        BlackScreen.SetActive(false);
    }

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickNext()
    {
        BlackScreen.SetActive(true);
		animatedLoading.SetActive (true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.25f);
        Next.SetActive(true);

        // Current is turned off 0.1 s after Next is activated, rather than in the same frame as in
        // the other screen scripts.
        Invoke("DisableCurrent", 0.1f);

    }
    public void DisableCurrent()
    {
        Current.SetActive(false);
    }
    public void OnClickBack()
    {
       
    }

    public void OnClickExit()
    {
    }
    public void OnSetting()
    {

    }

    public void OnClickMoreGames()
    {

        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }

    public void OnClickRatesUs()
    {
        Application.OpenURL("market://details?id=com.samplestudio.samplegame");
    }
}
