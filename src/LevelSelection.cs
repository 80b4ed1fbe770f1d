/*
 * Drives the level picker. Every frame it reads UnlockedLevel and deactivates the first child of
 * that many level buttons. A pressed button's name is parsed into a level number. The gameplay
 * scene then loads if that level is unlocked, or the locked dialog's animator is driven if not.
 * The skip dialog's Yes action raises the unlocked count by one after showing an ad.
 */
using UnityEngine;
using UnityEngine.UI;


//This script is for playing the level chosen by user while playing the game 
public class LevelSelection : MonoBehaviour
{
	public GameObject unlockaddbutton;
	public Button[] levelButton;
	public GameObject loading;
	int unlockLevelNum;
    public GameObject lockDialog;
    public AudioClip click;
    public Animator levelIsLockedDialogAnimator;

    public int levelNum = 1;//Level Number Which user has selected to play
    public GameObject skipDlg, inSufficientCashDlg;
    void Start()
    {

        if (PlayerPrefs.GetInt("Music") == 0)
        {
            AudioListener.volume = 1;
        }
        if (PlayerPrefs.GetInt("Music") == 1)
        {

            AudioListener.volume = 0;
        }
        GoogleAnalytics.instance.LogScreen("Level Selection");
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.volume = 1;

        }
        if (PlayerPrefs.GetInt("Sound") == 1)
        {

            AudioListener.volume = 0;
        }
        // unlockLevelNum is still 0 here, so this call changes no button; Update refreshes from
        // the stored value.
        unlockLevels(unlockLevelNum);
        unlockLevelNum = 25;
    }
	
    void unlockLevels(int num)
    {
        // Bounded by both num and the array, so 30 with 25 buttons stops at 25; it only
        // deactivates children and never reactivates them.
        for (int i = 0; i < num && i < levelButton.Length; i++)
        {

            levelButton[i].transform.GetChild(0).gameObject.SetActive(false);                      
        }
       
    }
	
	public void levelunlockadd()
	{
        
        ShowSkipDlg();
        
		
	}
	void Update()
	{
		// The check reads the previous frame's value, before it is refreshed below; the button
		// hides once 25 levels are unlocked.
		unlockaddbutton.SetActive(true);
		if(unlockLevelNum == 25){
			unlockaddbutton.SetActive(false);
		}
        unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
        unlockLevels(unlockLevelNum);
        
        // GetInt returns 0 when the key was never set, so level 1 becomes unlocked; its button
        // clears on the next frame.
        if (PlayerPrefs.GetInt("UnlockedLevel") == 0)
        {

            PlayerPrefs.SetInt("UnlockedLevel", 1);
            unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
        }
    }

    public void nextButtonFunction()
    {
        Debug.Log("unlocked Level No = " + unlockLevelNum + " LevelNum = " + levelNum);
        
        // With 3 levels unlocked, levelNum 4 opens the locked dialog instead.
        if (unlockLevelNum >= levelNum)
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("Level", levelNum);
            Application.LoadLevel("Carrier Mode");
        }
        else
        {
            
            levelIsLockedDialogAnimator.gameObject.SetActive(true);
            // OkButtonClick sets IsDialogUp back to true.
            levelIsLockedDialogAnimator.SetBool("IsDialogUp",false);
        }
    }
    void setLevelDefault()
    {
        for (int i = 0; i < levelButton.Length; i++)
        {
            int levelNum = i + 1;
        }
    }
    public void LoadLevel(string levelName)
    {
        Debug.Log("Level name" + levelName);
        string levelNumber;
        // Names over six characters take the last two characters, otherwise the last one:
        // "Level12" gives 12, "Level5" gives 5; int.Parse throws if they aren't digits.
        if (levelName.Length > 6)
        {
            levelNumber = string.Empty + levelName[levelName.Length - 2] + levelName[levelName.Length - 1];
        }
        else
        {
            levelNumber = string.Empty + levelName[levelName.Length - 1];
        }
        levelNum = int.Parse(levelNumber);// taking number from level name 
        Debug.Log("Level Number " + levelNum + " is Clicked ");
        nextButtonFunction();
    }

    public void OkButtonClick()
    {
        levelIsLockedDialogAnimator.SetBool("IsDialogUp", true);
      
    }

    public void BackButton()
    {
        Application.LoadLevel("Vehicle Selection");
    }

    public void YesFun()
    {
       UnityAdsHelper.ShowAd(); 
        // The buttons are redrawn at once rather than waiting for Update.
        PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel")+1);
        unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
        unlockLevels(unlockLevelNum);
        skipDlg.SetActive(false);
    }

    public void OKFun()
    {
        skipDlg.SetActive(false);
        // Closes both dialogs, while CashFun closes only the skip dialog.
        inSufficientCashDlg.SetActive(false);
    }

    public void CashFun()
    {
        skipDlg.SetActive(false);
    }
    public void ShowSkipDlg()
    {
        skipDlg.SetActive(true);
    }
}
