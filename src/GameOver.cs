/*
 * Shows the result screen after a round, using the outcome string stored under the GameOver key by
 * an earlier scene to pick a panel and a sound. It advances the UnlockedLevel value when the
 * highest unlocked level is completed or skipped. It also adds the round's Earning to
 * TotalEarning. Button handlers then load the gameplay or vehicle selection scene. When Purchasing
 * is not 1, loading waits two seconds in a coroutine and requests an ad first. A rating dialog is
 * slid on and off screen with iTween tweens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// This script is for playing the game over sound effect, Restarting the level and Loading the Vehicle Selection scene
public class GameOver : MonoBehaviour
{
	public GameObject crash;
	public GameObject timeUp;
    public GameObject levelComplete;
    public GameObject buttons;
	public GameObject restartButton,mainMenuButton, nextButton,loading;
	public Text earningTxt;
    public GameObject totalEarningTxt;
    public Text timeTxt;
    public GameObject levelTxt;
    public GameObject levelSkippedDialog;
    public Text skippedLevelText;
    public GameObject NextButtonSkip;
    public GameObject dialog;
    public GameObject dialogYesButton;
    public GameObject dialogNoButton;
    public AudioClip levelCompleteClip;
    public AudioClip gameOverClip;
    /// <summary>
    /// Both sources are added at runtime in Start. mAudioSource1 is used for TimeUp, LevelSkipped
    /// and Crash, and mAudioSource2 for LevelComplete.
    /// </summary>
    AudioSource mAudioSource1,mAudioSource2;
    public GameObject LevleSkipped;
    public int totalEarning;
    RaycastHit hit;
    Ray myRay;
	void Awake()
	{
        // Music 0 means audible and 1 means muted; any other stored value leaves the listener
        // volume as it was.
        if (PlayerPrefs.GetInt("Music") == 0)
        {

            AudioListener.volume = 1;
        }
        if (PlayerPrefs.GetInt("Music") == 1)
        {


            AudioListener.volume = 0;
        }

      

        AdmobAd.Instance().LoadInterstitialAd(true);
      
           
	}
	void Start () {

        GoogleAnalytics.instance.LogScreen("Game Over");
        // The four checks are separate ifs, but the key holds one string, so at most one branch
        // runs; an unrecognised value shows no panel, yet the time and earning text below still
        // update.
        if (PlayerPrefs.GetString("GameOver") == "TimeUp")
        {
            mAudioSource1 = gameObject.AddComponent<AudioSource>();
            mAudioSource1.clip = gameOverClip;
            mAudioSource1.Play();
            
			timeUp.SetActive(true);
		}
        if (PlayerPrefs.GetString("GameOver") == "LevelSkipped")
        {
            buttons.SetActive(false);
            // At Level 25 or above only the button group is hidden: there is no dialog, sound or
            // unlock.
            if (PlayerPrefs.GetInt("Level") < 25)
            {
                // Time.timeScale is global and survives scene loads; only this branch resets it to
                // 1.
                Time.timeScale = 1;
                mAudioSource1 = gameObject.AddComponent<AudioSource>();
                mAudioSource1.clip = levelCompleteClip;
                mainMenuButton.SetActive(false);
                restartButton.SetActive(false);

                timeTxt.gameObject.SetActive(false);
                earningTxt.gameObject.SetActive(false);
                mAudioSource1.Play();
                skippedLevelText.text = "You Have Skip Level No " + PlayerPrefs.GetInt("Level");
                // Unlocks only when the highest unlocked level is skipped, as for a completed level.
                if (PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level"))
                {
                    PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
                }
                levelSkippedDialog.SetActive(true);
                NextButtonSkip.SetActive(true);
            }
            

            
        }
		if(PlayerPrefs.GetString("GameOver") == "Crash")
		{
            mAudioSource1 = gameObject.AddComponent<AudioSource>();
            mAudioSource1.clip = gameOverClip;
            mAudioSource1.Play();
			crash.SetActive(true);
		}
		if(PlayerPrefs.GetString("GameOver") == "LevelComplete")
		{
            // Replaying an earlier level changes nothing: with Level 3 and UnlockedLevel 7, the
            // unlocked count stays 7.
            if (PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level"))
            {

                PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
            }
            mAudioSource2 = gameObject.AddComponent<AudioSource>();
            mAudioSource2.clip = levelCompleteClip;
            mAudioSource2.Play();

            // The level 1 prompt depends on RateUs being 0, but levels 3, 6, 10 and the rest
            // listed show it whatever RateUs holds; Level 1 with RateUs 1 shows nothing, Level 10
            // with RateUs 1 shows it.
            if (((PlayerPrefs.GetInt("RateUs") == 0) && (PlayerPrefs.GetInt("Level") == 1)) || (PlayerPrefs.GetInt("Level") == 3 || PlayerPrefs.GetInt("Level") == 6 || PlayerPrefs.GetInt("Level") == 10 || PlayerPrefs.GetInt("Level") == 13 || PlayerPrefs.GetInt("Level") == 16 || PlayerPrefs.GetInt("Level") == 19 || PlayerPrefs.GetInt("Level") == 22 || PlayerPrefs.GetInt("Level") == 25))
            {

                // Slides the dialog to y 1.75 over one second; rateUsYes and rateUsNo send it back
                // to y -10.
                iTween.MoveTo(dialog, iTween.Hash("y", 1.75f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1f));

            }
			// A Level above 25 matches neither check, so the complete panel stays hidden.
			if(PlayerPrefs.GetInt("Level") < 25)
			{
                levelComplete.SetActive(true);
				nextButton.SetActive(true);
			}
            if (PlayerPrefs.GetInt("Level") == 25)
            {
                levelComplete.SetActive(true);
                nextButton.SetActive(false);
            }
		}

        // Runs on every start of this scene, whatever the outcome, crashes included: TotalEarning
        // 500 plus Earning 120 stores 620.
        totalEarning = PlayerPrefs.GetInt("TotalEarning") + PlayerPrefs.GetInt("Earning");
        PlayerPrefs.SetInt("TotalEarning", totalEarning);
        timeTxt.text = " " + PlayerPrefs.GetInt("Time") + " Sec";

		earningTxt.text = " $ "+ PlayerPrefs.GetInt("Earning");
	}
	
	void Update () {		      
	}

	public void Restart()
	{
		loading.SetActive(true);
        
        // Level is not changed here, so the same level is replayed; Purchasing 1 loads at once
        // with no ad request.
        if (PlayerPrefs.GetInt("Purchasing") == 1)
        {
            Application.LoadLevel("Carrier Mode");
        }
        else
        {
            
            StartCoroutine(waitforLevelLoad());
        }
	}

	public void MainMenu()
	{
		loading.SetActive(true);
		Application.LoadLevel("Vehicle Selection");
	}

	public void NextButton()
	{
        // Level is raised before the load so the gameplay scene reads the next one, e.g. 4 becomes
        // 5; at 25 or above the button does nothing.
        if (PlayerPrefs.GetInt("Level") < 25)
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
            if (PlayerPrefs.GetInt("Purchasing") == 1)
            {
                Application.LoadLevel("Carrier Mode");
            }
            else
            {
               
                StartCoroutine(waitforNextLevel());
            }
        }
	}

    public void rateUsYes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        // Storing 1 stops the level 1 prompt, while rateUsNo stores 0 and keeps it.
        PlayerPrefs.SetInt("RateUs", 1);
        iTween.MoveTo(dialog, iTween.Hash("y", -10f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1f));
    }

    public void rateUsNo()
    {
        PlayerPrefs.SetInt("RateUs", 0);
        iTween.MoveTo(dialog, iTween.Hash("y", -10f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1f));
    }

    IEnumerator waitforLevelLoad()
    {
        // WaitForSeconds counts scaled time, so the delay follows Time.timeScale.
        yield return new WaitForSeconds(2);
        AdsHandler.Instance.LoadAd();
        Application.LoadLevel("Carrier Mode");
        StopCoroutine(waitforLevelLoad());
    }
    IEnumerator waitforNextLevel()
    {
        yield return new WaitForSeconds(2);
        AdsHandler.Instance.LoadAd();
        Application.LoadLevel("Carrier Mode");
        StopCoroutine(waitforNextLevel());
    }
}
