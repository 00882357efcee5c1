/*
 * Runs the end-of-level screen: it finds its named child buttons, places them for orientation and
 * a shown banner, fills in score, title and reward icons, and counts the dot total up on the
 * player-info display. Start and later screen-width changes go through UpdateScreenSizes, which
 * reruns InitButtons; SetupFinishedLevel calls InitButtons first too, so the cached child
 * references are filled before use. ResetDotsCollectAnimation sets the counter range and a
 * two-second delay, after which Update steps a small state machine until the shown total reaches
 * the target. PrepareForShareScreenShot hides the visible buttons and later restores the same
 * ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SmartLocalization;

public class FinishedLevelLayout : MonoBehaviour
{
    bool initialised;
    GameController gc;
    /// <summary>
    /// Screen width at the last layout pass; Update reruns the layout when the width differs, so a
    /// change in height alone does not trigger it.
    /// </summary>
    float oldScreenWidth;

    private GameObject shareButton;
    private GameObject shareButtonWide;
    private GameObject WatchVideoButton;
    private GameObject continueButton;
    private GameObject facebookButton;
    private GameObject rateButton;
    private Text WatchVideoButtonText;
    private GameObject WatchVideoButtonImageGO;
    private GameObject WatchVideoButtonPowerItem4a;
    private GameObject WatchVideoButtonPowerItem4b;
    private GameObject WatchVideoButtonPowerItem4c;
    private GameObject WatchVideoButtonPowerItem4d;
    private GameObject WatchVideoButtonPowerItem3a;
    private GameObject WatchVideoButtonPowerItem3b;
    private GameObject WatchVideoButtonPowerItem3c;

    private GameObject LevelPlayed;
    private GameObject LevelPlayedImageGO;
    private GameObject scoreGO;

    /// <summary>
    /// True when the screen is taller than it is wide; a square screen counts as landscape.
    /// </summary>
    bool bPortrait = false;

    private bool useImages = true;

    /// <summary>
    /// Seconds left before the dot count starts; while this is above zero, Update holds animState
    /// at 1.
    /// </summary>
    float finishedCollectDotsAnimation = 0f;
    float animTime = 0f;
    /// <summary>
    /// States: 0 idle, 1 play one dot effect, 2 wait out animDelay, 3 add one dot and then go back
    /// to 1, or to 0 at the target.
    /// </summary>
    int animState = 0;  // wait
    /// <summary>
    /// Dot total currently shown; it is stepped up by one per cycle until it equals dotsCountTo.
    /// </summary>
    long dotsCountFrom;
    long dotsCountTo;
    /// <summary>
    /// Delay between count steps; it shrinks after every step, so the count speeds up as it goes.
    /// </summary>
    float timeBetweenCounts = 0.15f;
    float animDelay = 0f;

    List<Texture> madeTextures = new List<Texture> ();
    /// <summary>
    /// Buttons that were showing when PrepareForShareScreenShot hid them; only these come back.
    /// </summary>
    List<GameObject> hiddenForScreenShot = new List<GameObject> ();

    void Start ()
    {
        UpdateScreenSizes ();
        InitButtons ();
    }

    void UpdateScreenSizes ()
    {
        oldScreenWidth = Screen.width;
        if (Screen.width < Screen.height)
        {
            bPortrait = true;
        }
        else
        {
            bPortrait = false;
        }

        InitButtons ();
    }

    void Update ()
    {
        // On a non-square screen a rotation changes the width, which recomputes the orientation
        // and repositions the buttons.
        if (Screen.width != oldScreenWidth)
        {
            UpdateScreenSizes ();

        }

        // State 1 is forced during the initial delay, so counting opens with a dot effect as soon
        // as the delay runs out.
        if (finishedCollectDotsAnimation > 0f)
        {
            finishedCollectDotsAnimation -= Time.deltaTime;
            animState = 1;
        } else
        {

            // Each frame handles only one state, so one dot takes at least three frames; at 60
            // frames per second the count cannot pass about 20 dots a second, even at the smallest
            // gap.
            switch (animState)
            {
                case 1:
                    {

                        // Passes the score text's world position to the player-info display for
                        // its dot effect.
                        gc.menusPlayerInfo.AnimateDotScore (scoreGO.transform.position);
                        animState++;
                        animDelay = timeBetweenCounts;
                        // The gaps run 0.15, 0.145, 0.14 and so on; the thirtieth gap is 0.005,
                        // and every gap after it is clamped to 0.003.
                        timeBetweenCounts -= 0.005f;
                        if (timeBetweenCounts < 0.003f)
                            timeBetweenCounts = 0.003f;
                    }
                    break;
                case 2:
                    {
                        animDelay -= Time.deltaTime;
                        if (animDelay <= 0f)
                        {
                            animState++;
                        }
                    }
                    break;
                case 3:
                    {
                        if (dotsCountFrom < dotsCountTo)
                        {
                            dotsCountFrom += 1;

                            // Shows the new total and how many dots are still to come; a run from
                            // 120 to 125 makes the calls (121,4), (122,3) and so on up to (125,0).
                            gc.menusPlayerInfo.SetDots (dotsCountFrom, dotsCountTo - dotsCountFrom);
                        }

                        // Reaching the target parks the cycle in state 0 until
                        // ResetDotsCollectAnimation arms it again.
                        if (dotsCountFrom == dotsCountTo)
                        {
                            animState = 0;  // wait
                        } else
                        {
                            animState = 1;
                        }
                    }
                    break;
            }


        }


    }

    void InitButtons ()
    {
        // The GameController lookup happens once, but the child lookups below repeat on every
        // call. Each named child must exist, or the .gameObject access throws.
        if (gc == null)
        {
            gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
        }

        shareButton = transform.Find ("Share").gameObject;
        shareButtonWide = transform.Find ("Share-Wide").gameObject;
        continueButton = transform.Find ("Continue").gameObject;

        WatchVideoButton = transform.Find ("Watch-Video-Ad").gameObject;
        WatchVideoButtonText = WatchVideoButton.transform.Find ("Text").GetComponent<Text> ();
        WatchVideoButtonImageGO = WatchVideoButton.transform.Find ("Image").gameObject;
        WatchVideoButtonPowerItem4a = WatchVideoButton.transform.Find ("ImagePower4a").gameObject;
        WatchVideoButtonPowerItem4b = WatchVideoButton.transform.Find ("ImagePower4b").gameObject;
        WatchVideoButtonPowerItem4c = WatchVideoButton.transform.Find ("ImagePower4c").gameObject;
        WatchVideoButtonPowerItem4d = WatchVideoButton.transform.Find ("ImagePower4d").gameObject;
        WatchVideoButtonPowerItem3a = WatchVideoButton.transform.Find ("ImagePower3a").gameObject;
        WatchVideoButtonPowerItem3b = WatchVideoButton.transform.Find ("ImagePower3b").gameObject;
        WatchVideoButtonPowerItem3c = WatchVideoButton.transform.Find ("ImagePower3c").gameObject;

        facebookButton = transform.Find ("Facebook").gameObject;
        rateButton = transform.Find ("RateTheApp").gameObject;
        LevelPlayed = transform.Find ("LevelPlayed").gameObject;
        LevelPlayedImageGO = LevelPlayed.transform.Find ("Image").gameObject;

        scoreGO = transform.Find ("score").gameObject;

        // Shared height and depth of the bottom button row, in local units.
        float y = -179f;
        float z = -17.75f;
        // Both buttons start hidden; the else-if further down switches on at most one of them.
        facebookButton.SetActive (false);
        rateButton.SetActive (false);

        // Devices without sharing lose the share button whether or not there is a network.
        if (GTOnlineServicesManager.noSharingOnThisDevice)
        {
            shareButton.SetActive (false);
        }

        // Raises the bottom row by 38 units when the banner ad is shown, so the buttons stay clear
        // of it; players who unlocked no-ads, or whose banners the online settings ban, get zero.
        float bannerDy = 0;
        if (!gc.scoreManager.unlockedNoAds && SettingsOnline.disableBannerAds == 0)
        {
            bannerDy = 38f;
            gc.adMobBanner.ShowBanner ();
        }

        // Portrait puts Watch-Video on its own row above, at y -112; landscape keeps it on the
        // bottom row at x -207. With the banner, Share sits at (70, -141) and the portrait
        // Watch-Video at (0, -74).
        if (bPortrait)
        {
            shareButton.transform.localPosition = new Vector3 (70f, y + bannerDy, z);
            continueButton.transform.localPosition = new Vector3 (0f, y + bannerDy, z);
            WatchVideoButton.transform.localPosition = new Vector3 (0f, -112f + bannerDy, z);
        }
        else
        {
            shareButton.transform.localPosition = new Vector3 (70f, y + bannerDy, z);
            continueButton.transform.localPosition = new Vector3 (0f, y + bannerDy, z);
            WatchVideoButton.transform.localPosition = new Vector3 (-207f, y + bannerDy, z);
        }

        // Without a network the share button is hidden even if it was shown above, neither the
        // social nor the rate button appears, and the plus button is not shown.
        bool hasNetwork = gc.CheckForInternetConnection ();
        float totalSecondsInGame = gc.scoreManager.GetTotalSecondsInGame ();

        if (hasNetwork)
        {
            // Alternates the social and rate buttons between visits: turn 0 shows social, 1 shows
            // rate, and values above 1 wrap to 0. SetupFinishedLevel moves the turn once a visit,
            // even when neither is shown, so every layout pass of a visit shows the same one.
            int buttonTurn = PlayerPrefs.GetInt ("finishedbuttonsTurn", 0);

            if (buttonTurn > 1)
            {
                buttonTurn = 0;
            }
            // Either button also needs more than 480 seconds, eight minutes, of total play time.
            if ((buttonTurn == 0) && (totalSecondsInGame > 480f))
            {
                facebookButton.SetActive (true);
            } else if ((buttonTurn == 1) && (totalSecondsInGame > 480f))
            {
                rateButton.SetActive (true);
            }


            gc.ShowPlusButton ();

            // Both buttons can take the same spot because only one of them can be active.
            facebookButton.transform.localPosition = new Vector3 (-61.5f, y + bannerDy, z);
            rateButton.transform.localPosition = new Vector3 (-61.5f, y + bannerDy, z);


        } else
        {
            shareButton.SetActive (false);

        }

    }

    public void SetupFinishedLevel (GameController.rewardTypes rewardType, bool noReward)
    {
        // The default of -1 makes the first visit store 0, after which the stored value alternates
        // 1, 0, 1; the modulo keeps it at 0 or 1.
        PlayerPrefs.SetInt ("finishedbuttonsTurn", (PlayerPrefs.GetInt ("finishedbuttonsTurn", -1) + 1) % 2);
        // Rebuilding here fills the child references and layout even if this runs before Start,
        // and it picks up the turn just stored.
        InitButtons ();

        gc.ChangeImage (LevelPlayedImageGO, gc.GetLevelsIconName ());

        // With no reward ad loaded, this call leaves the watch-video button hidden, just as an
        // explicit noReward does.
        if (!gc.adsManager.RewardAdvertIsReady ())
        {
            noReward = true;
        }

        if (noReward)
        {
            WatchVideoButton.SetActive (false);
        }
        else if (!WatchVideoButton.activeSelf)
        {
            WatchVideoButton.GetComponent<ButtonAnimator>().Show ();
        }
        // When the watch-video button is not active, selection falls to Continue.
        if (!WatchVideoButton.activeSelf)
        {
            SelectedButtonHighlighter sbh = transform.gameObject.GetComponent<SelectedButtonHighlighter> ();

            sbh.SelectButton (continueButton);
            sbh.SelectButton (continueButton);
        }

        string s;

        s = LanguageManager.Instance.GetTextValue ("Share");
        transform.Find ("Share/Text").gameObject.GetComponent<Text> ().text = s;
        s = LanguageManager.Instance.GetTextValue ("RateTheApp");
        transform.Find ("RateTheApp/Text").gameObject.GetComponent<Text> ().text = s;

        WatchVideoButtonText.text = LanguageManager.Instance.GetTextValue ("WatchVideo2.Key");

        // Icons that get moved keep 3a's y and z, and only x changes. With w3, three icons land at
        // x -0.22, 0 and 0.22; with w2, two icons land at -0.107 and 0.113.
        Vector3 btnPos = WatchVideoButtonPowerItem3a.transform.localPosition;

        // set up power icons
        WatchVideoButtonPowerItem4a.SetActive (false);
        WatchVideoButtonPowerItem4b.SetActive (false);
        WatchVideoButtonPowerItem4c.SetActive (false);
        WatchVideoButtonPowerItem4d.SetActive (false);
        WatchVideoButtonPowerItem3a.SetActive (false);
        WatchVideoButtonPowerItem3b.SetActive (false);
        WatchVideoButtonPowerItem3c.SetActive (false);
        float w = 0.22f;  // space when spread out across image
        float w2 = -0.107f;
        float w3 = -0.22f;
        // The two reward types in each case pair share one layout. With the speed booster or the
        // pro pack unlocked, every case shows one icon fewer than without. Reward types not listed
        // here leave every icon hidden.
        switch (rewardType)
        {
            case GameController.rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_SPEEDBOOSTER:
            case GameController.rewardTypes.SLOW_DOWN_AND_SHORT_TAIL:
                {
                    if (gc.scoreManager.unlockedSpeedBooster || gc.scoreManager.unlockedProPack)
                    {
                        WatchVideoButtonPowerItem4b.SetActive (true);
                        WatchVideoButtonPowerItem4c.SetActive (true);
                        btnPos.x = w2;
                        WatchVideoButtonPowerItem4b.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4c.transform.localPosition = btnPos;
                    } else
                    {
                        WatchVideoButtonPowerItem4a.SetActive (true);
                        WatchVideoButtonPowerItem4b.SetActive (true);
                        WatchVideoButtonPowerItem4d.SetActive (true);
                        btnPos.x = w3;
                        WatchVideoButtonPowerItem4a.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4b.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4d.transform.localPosition = btnPos;
                    }
                }
                break;

            case GameController.rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
            case GameController.rewardTypes.SLOW_DOWN_AND_SHORT_TAIL_AND_DOT_COLLECT:
                {
                    if (gc.scoreManager.unlockedSpeedBooster || gc.scoreManager.unlockedProPack)
                    {
                        WatchVideoButtonPowerItem3a.SetActive (true);
                        WatchVideoButtonPowerItem3b.SetActive (true);
                        WatchVideoButtonPowerItem3c.SetActive (true);
                    } else
                    {
                        WatchVideoButtonPowerItem4a.SetActive (true);
                        WatchVideoButtonPowerItem4b.SetActive (true);
                        WatchVideoButtonPowerItem4c.SetActive (true);
                        WatchVideoButtonPowerItem4d.SetActive (true);
                    }
                }
                break;

            case GameController.rewardTypes.SHORT_TAIL_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
            case GameController.rewardTypes.SHORT_TAIL_AND_DOT_COLLECT:
                {
                    if (gc.scoreManager.unlockedSpeedBooster || gc.scoreManager.unlockedProPack)
                    {
                        WatchVideoButtonPowerItem3b.SetActive (true);
                        WatchVideoButtonPowerItem3c.SetActive (true);
                        btnPos.x = w2;
                        WatchVideoButtonPowerItem3b.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem3c.transform.localPosition = btnPos;
                    } else
                    {
                        WatchVideoButtonPowerItem4b.SetActive (true);
                        WatchVideoButtonPowerItem4c.SetActive (true);
                        WatchVideoButtonPowerItem4d.SetActive (true);
                        btnPos.x = w3;
                        WatchVideoButtonPowerItem4b.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4c.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4d.transform.localPosition = btnPos;
                    }
                }
                break;

            case GameController.rewardTypes.SLOW_DOWN_AND_DOT_COLLECT_AND_SPEED_BOOSTER:
            case GameController.rewardTypes.SLOW_DOWN_AND_DOT_COLLECT:
                {
                    if (gc.scoreManager.unlockedSpeedBooster || gc.scoreManager.unlockedProPack)
                    {
                        WatchVideoButtonPowerItem3a.SetActive (true);
                        WatchVideoButtonPowerItem3b.SetActive (true);
                        btnPos.x = w2;
                        WatchVideoButtonPowerItem3a.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem3b.transform.localPosition = btnPos;
                    } else
                    {
                        WatchVideoButtonPowerItem4a.SetActive (true);
                        WatchVideoButtonPowerItem4c.SetActive (true);
                        WatchVideoButtonPowerItem4d.SetActive (true);
                        btnPos.x = w3;
                        WatchVideoButtonPowerItem4a.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4c.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4d.transform.localPosition = btnPos;
                    }
                }
                break;

            case GameController.rewardTypes.DOT_COLLECT_AND_DOT_COLLECT_AND_SPEEDBOOSTER:
            case GameController.rewardTypes.DOT_COLLECT_AND_DOT_COLLECT:
                {
                    if (gc.scoreManager.unlockedSpeedBooster || gc.scoreManager.unlockedProPack)
                    {
                        WatchVideoButtonPowerItem4c.SetActive (true);
                        WatchVideoButtonPowerItem3c.SetActive (true);
                        btnPos.x = w2;
                        WatchVideoButtonPowerItem4c.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem3c.transform.localPosition = btnPos;
                    } else
                    {
                        WatchVideoButtonPowerItem4c.SetActive (true);
                        WatchVideoButtonPowerItem3c.SetActive (true);
                        WatchVideoButtonPowerItem4d.SetActive (true);
                        btnPos.x = w3;
                        WatchVideoButtonPowerItem4c.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem3c.transform.localPosition = btnPos;
                        btnPos.x += w;
                        WatchVideoButtonPowerItem4d.transform.localPosition = btnPos;
                    }
                }
                break;
        }

        Text txt;
        txt = transform.Find ("score").gameObject.GetComponent<Text> ();
        // A levelNumPlaying of -1 skips the score text and leaves whatever it showed before.
        if (gc.levelNumPlaying != -1)
        {
            int score = (int)gc.scoreManager.lastScoreValues [gc.levelNumPlaying];
            txt.text = "" + score;
        }


        // high score?
        txt = transform.Find ("title").gameObject.GetComponent<Text> ();
        // A new high score shows the stars and the high-score title; otherwise the stars are
        // hidden and the plain score title is used.
        if (gc.scoreManager.NewHighScore ())
        {
            transform.Find ("Stars").gameObject.SetActive (true);
            txt.text = LanguageManager.Instance.GetTextValue ("HighScore.Key");
        }
        else
        {
            transform.Find ("Stars").gameObject.SetActive (false);
            txt.text = LanguageManager.Instance.GetTextValue ("Score.Key");
        }

        // Restarts the dot counter from this game's starting total.
        ResetDotsCollectAnimation ();
        gc.menusPlayerInfo.InitExtraPowerButtons (false);

    }


    /// <summary>
    /// Arms the count-up. The display at once shows the starting total with the gain pending, and
    /// Update starts stepping after 2 seconds. For example, 120 dots at the start and 125 now give
    /// SetDots(120, 5), followed by five steps to 125.
    /// </summary>
    void ResetDotsCollectAnimation ()
    {
        dotsCountFrom = gc.scoreManager.totalDotsAtStartOfCurrentGame;
        dotsCountTo = gc.scoreManager.totalDotsCollected;
        finishedCollectDotsAnimation = 2.0f;

        animTime = 0f;
        animState = 0;
        timeBetweenCounts = 0.15f;

        gc.menusPlayerInfo.SetDots (dotsCountFrom, dotsCountTo - dotsCountFrom);
    }

    /// <summary>
    /// Hides the watch-video button and moves the selection to Continue, the same fallback
    /// SetupFinishedLevel uses.
    /// </summary>
    public void RemoveAdvertButton ()
    {
        WatchVideoButton.SetActive (false);
        transform.gameObject.GetComponent<SelectedButtonHighlighter> ().SelectButton (continueButton);
    }

    public void PrepareForShareScreenShot (bool restoreButtons=false)
    {

        // Before InitButtons has run the button references are null, so the call does nothing.
        if (continueButton == null)
            return;

        if (!restoreButtons)
        {
            // Inactive buttons are skipped, so a later restore never shows a button the layout had
            // turned off.
            foreach (GameObject b in new GameObject[] { WatchVideoButton, continueButton, shareButton, rateButton, facebookButton })
            {
                if (b.activeSelf)
                {
                    b.GetComponent<ButtonAnimator>().Hide ();
                    hiddenForScreenShot.Add (b);
                }
            }

            gc.menusPlayerInfo.ShowHideButtons (true);

        }
        else
        {
            // Restores exactly the recorded buttons, then clears the list so a later restore
            // leaves them alone.
            foreach (GameObject b in hiddenForScreenShot)
            {
                b.GetComponent<ButtonAnimator>().Show ();
            }
            hiddenForScreenShot.Clear ();

            gc.menusPlayerInfo.ShowHideButtons (false);


        }

    }

    /// <summary>
    /// Unloads each texture in madeTextures, asks Unity to free unused assets, and hides the plus
    /// button that InitButtons shows when online.
    /// </summary>
    protected virtual void OnDestroy ()
    {
        foreach (Texture t in madeTextures)
        {
            Resources.UnloadAsset (t);
        }
        Resources.UnloadUnusedAssets ();

        gc.HidePlusButton ();
    }
}
