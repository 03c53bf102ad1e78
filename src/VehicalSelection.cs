/*
 * Lets the player browse vehicles at indices 0–7, watch animated stat bars, buy locked vehicles
 * with saved coins and confirm a choice. BusNumber is the shared cursor: it picks the active model
 * in Busues, the targets in the four stat arrays, the price in VehicalPrices and the PlayerPrefs
 * ownership key "V" + BusNumber + "L", where 1 means owned. The left and right handlers move the
 * cursor one step and refresh the lock, unlock button and price. Buying deducts coins and sets the
 * key, and Next saves the cursor as "VS" and fades to the next screen. Update moves each stat bar
 * a little toward its target every frame.
 */
using UnityEngine.UI;
using UnityEngine;


public class VehicalSelection : MonoBehaviour
{

    public GameObject Current;
    public GameObject Next;
    public GameObject Back;
    public GameObject BlackScreen;
    public GameObject insufficent;

    /// <summary>
    /// Current vehicle index, starting at 0; the arrow handlers keep it within 0–7, so every
    /// per-vehicle array needs at least eight entries.
    /// </summary>
    int BusNumber;
    public GameObject[] Busues = new GameObject[0];

    /// <summary>
    /// Target fill amounts for the stat bars, one per vehicle; Image.fillAmount is clamped to 0–1,
    /// so targets outside that range cannot be reached.
    /// </summary>
    public float[] SpeedArr = new float[0];
    public float[] ACCArr = new float[0];
    public float[] HandArr = new float[0];
    public float[] PowerArr = new float[0];

    public Text userCoin;
    public Image Speed;
    public Image Acceleration;
    public Image Hand;
    public Image Power;

    /// <summary>
    /// Coin cost per vehicle, shown in priceTxt and checked by OnclickBuy.
    /// </summary>
    public int[] VehicalPrices = new int[0];
    public Text priceTxt;
    public GameObject Lock;
    public GameObject UnlockBtn;

    int playercoins;
    bool Greater;
    bool lesser;
    bool Inc;
    bool Dec;

    /// <summary>
    /// Rebuilt as "V" + BusNumber + "L" on each move; for example, index 3 gives "V3L", one of the
    /// keys MainUtill seeds.
    /// </summary>
    string ownershipKey="";

	public GameObject animatedLoading;


    void OnEnable()
    {
        // Fades the overlay out; DisableBlackScreen fires after the same 0.25 s.
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0f, 0.25f);
        Invoke("DisableBlackScreen", 0.25f);
    }
    void DisableBlackScreen()
    {
        BlackScreen.SetActive(false);
    }

    void Start()
    {
        // Coins are shown once here; after that, only OnclickBuy updates the text.
        playercoins = PlayerPrefs.GetInt("PlayerCoins");
        userCoin.text = playercoins.ToString();
    }

    /// <summary>
    /// Each bar steps 0.01 per frame toward its target, so how fast it moves depends on frame rate.
    /// The first test amounts to fill &gt; target + 0.015 and the second to fill &lt; target, so a
    /// bar comes to rest anywhere in that band. With a target of 0.5, a bar at 0.52 drops to 0.51
    /// and stays there; a bar at 0.48 rises by 0.01 steps and stops once it is no longer below 0.5.
    /// </summary>
    void Update()
	{

		if (Speed.fillAmount > SpeedArr [BusNumber] && Speed.fillAmount > SpeedArr [BusNumber] + 0.015f) {

			Speed.fillAmount = Speed.fillAmount - 0.01f;

		} else if (Speed.fillAmount < SpeedArr [BusNumber] && Speed.fillAmount < SpeedArr [BusNumber] + 0.015f) {
			Speed.fillAmount = Speed.fillAmount + 0.01f;
		}



		// Acceleration bar, using ACCArr and the same stepping rule as the speed bar.
		if (Acceleration.fillAmount > ACCArr [BusNumber] && Acceleration.fillAmount > ACCArr [BusNumber] + 0.015f) {

			Acceleration.fillAmount = Acceleration.fillAmount - 0.01f;

		} else if (Acceleration.fillAmount < ACCArr [BusNumber] && Acceleration.fillAmount < ACCArr [BusNumber] + 0.015f) {
			Acceleration.fillAmount = Acceleration.fillAmount + 0.01f;
		}


		// Handling bar, using HandArr and the same stepping rule.
		if (Hand.fillAmount > HandArr [BusNumber] && Hand.fillAmount > HandArr [BusNumber] + 0.015f) {

			Hand.fillAmount = Hand.fillAmount - 0.01f;

		} else if (Hand.fillAmount < HandArr [BusNumber] && Hand.fillAmount < HandArr [BusNumber] + 0.015f) {
			Hand.fillAmount = Hand.fillAmount + 0.01f;
		} 


		// Power bar, using PowerArr and the same stepping rule.
		if (Power.fillAmount > PowerArr [BusNumber] && Power.fillAmount > PowerArr [BusNumber] + 0.015f) {

			Power.fillAmount = Power.fillAmount - 0.01f;

		} else if (Power.fillAmount < PowerArr [BusNumber] && Power.fillAmount < PowerArr [BusNumber] + 0.015f) {
			Power.fillAmount = Power.fillAmount + 0.01f;
		}
	}

	public void OnClickNext()
	{
		// Saves the shown index under "VS" before switching screens.
		PlayerPrefs.SetInt ("VS", BusNumber);
		Current.SetActive (false);
		BlackScreen.SetActive (true);
		animatedLoading.SetActive (true);
		LeanTween.alpha (BlackScreen.GetComponent<RectTransform> (), 1f, 0.25f);
		Next.SetActive (true);
	}

	public void OnClickBack()
	{
		Current.SetActive (false);
		BlackScreen.SetActive (true);
		// Back also shows animatedLoading, and it activates Back instead of Next.
		animatedLoading.SetActive (true);
		LeanTween.alpha (BlackScreen.GetComponent<RectTransform> (), 1f, 0.25f);
		Back.SetActive (true);
	}
		
	/// <summary>
	/// Each branch hides the current model, decrements BusNumber, shows the new model, and sets the
	/// lock, unlock button and price from the new index's ownership key.
	/// </summary>
	public void OnClickLeft()
        {
            // At index 0 the cursor does not move; only the price is refreshed, and the lock and
            // unlock button are hidden.
            if (BusNumber == 0)
            {
                UnlockBtn.SetActive(false);
                Lock.SetActive(false);
                priceTxt.text = VehicalPrices[BusNumber].ToString();

            }
            else if (BusNumber == 1)
            {
                // Moving to vehicle 0 hides the lock and unlock button in both ownership branches,
                // so vehicle 0 always appears owned, matching MainUtill always writing V0L = 1.
                Busues[BusNumber].SetActive(false);
                BusNumber--;
                Busues[BusNumber].SetActive(true);

                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }

 }


            else if (BusNumber == 2)
            {
                // Indices 2–7 follow one pattern: step down, then show the lock and unlock button
                // only when the new key reads 0; from 3, for example, the key checked is "V2L".
                Busues[BusNumber].SetActive(false);
                BusNumber--;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";

                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 3)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber--;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";

                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 4)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber--;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 5)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber--;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 6)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber--;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 7)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber--;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
        }

        /// <summary>
        /// Mirrors OnClickLeft in the other direction: for indices 0–6, each branch hides the
        /// current model, increments BusNumber, shows the next model and refreshes the lock state
        /// from its key.
        /// </summary>
        public void OnClickRight()
        {
            if (BusNumber == 0)
            {
                // From 0 the cursor moves to 1 and checks "V1L", which MainUtill seeds as 0, so a
                // new player sees the lock and unlock button.
                Busues[BusNumber].SetActive(false);
                BusNumber++;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 1)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber++;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";

                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 2)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber++;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";

                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 3)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber++;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";

                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 4)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber++;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 5)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber++;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 6)
            {
                Busues[BusNumber].SetActive(false);
                BusNumber++;
                Busues[BusNumber].SetActive(true);
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
            else if (BusNumber == 7)
            {
                // At the last index, 7, the cursor stays put and only the lock state and price are
                // refreshed, so repeated presses never index past the arrays.
                ownershipKey = "V" + BusNumber + "L";
                if (PlayerPrefs.GetInt(ownershipKey) == 0)
                {
                    Lock.SetActive(true);
                    UnlockBtn.SetActive(true);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
                else
                {
                    Lock.SetActive(false);
                    UnlockBtn.SetActive(false);
                    priceTxt.text = VehicalPrices[BusNumber].ToString();
                }
            }
        }
        /// <summary>
        /// Coins are re-read from PlayerPrefs instead of using the cached field, so the check uses
        /// the saved balance; the purchase applies to whatever index is currently shown.
        /// </summary>
        public void OnclickBuy()
        {
            playercoins = PlayerPrefs.GetInt("PlayerCoins");
        // Logs the current index to the Unity console.
        print(BusNumber);
            // Equal funds are enough: 300 coins buys a 300-coin vehicle and leaves 0.
            if (playercoins >= VehicalPrices[BusNumber])
            {
                // For example, 500 coins and a price of 300 leave 200, which is saved before the
                // ownership key is set to 1.
                playercoins -= VehicalPrices[BusNumber];

                PlayerPrefs.SetInt("PlayerCoins", playercoins);
                // Raises the static flag; MainUtill.Update plays the purchase clip on its next
                // frame while that component is enabled.
                MainUtill.PlayBuySound = true;
                PlayerPrefs.SetInt("V" + BusNumber + "L", 1);
                userCoin.text = playercoins.ToString();
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);

            }
            else
            {
                // Nothing is deducted or saved; only the insufficient-coins object is shown.
                insufficent.SetActive(true);
            }

        }



}
