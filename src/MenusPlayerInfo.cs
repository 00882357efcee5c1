/*
 * Drives the player info menu: the collected dots counter, a line showing dots still being added
 * after a level, and four extra power buttons with their counts. Start finds the UI objects
 * through the GameController's playerInfoMenuGUI and this object's children. SetDots and
 * SetDotsFinishedAdding run Start themselves if it has not run yet. InitExtraPowerButtons finds
 * the buttons and caches their animators on its first full pass, and ShowHideButtons relies on
 * those cached animators. Update discards DotsAddAnimation components once their animation is
 * complete.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenusPlayerInfo : MonoBehaviour {
    bool initialised;
    GameController gc;

    Text dotsText;
    Text dotsTextFinishedLevelToAdd;

    GameObject dotsGO;
    GameObject dotsTextFinishedLevelToAddGO;

    List<DotsAddAnimation> dotAnims;
    GameObject dotImagePrefab;


    GameObject slowSnakeExtraGO = null;
    GameObject loseTailExtraGO = null;
    GameObject dotCollectExtraGO = null;
    GameObject speedBoosterExtraGO = null;

    ButtonAnimator slowButtonAnimator = null;
    ButtonAnimator loseTheTailButtonAnimator = null;
    ButtonAnimator dotCollectButtonAnimator = null;
    ButtonAnimator speedBoosterButtonAnimator = null;


    GameObject playerInfoGO;

    float sizeMultiply = 1f;
    ButtonAnimator2 dotsButtonAnimator;
    

    void Start () {
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

        dotsGO = gc.playerInfoMenuGUI.transform.Find("InfoDotsCollected").gameObject;
        dotsButtonAnimator = dotsGO.GetComponent<ButtonAnimator2>();

        dotsText = dotsGO.transform.Find("DotsText").GetComponent<Text>();
        dotsTextFinishedLevelToAdd = dotsGO.transform.Find("DotsTextFinishedLevelToAdd").GetComponent<Text>();

        dotsTextFinishedLevelToAddGO = dotsGO.transform.Find("DotsTextFinishedLevelToAdd").gameObject;

        initialised = true;

        dotAnims = new List<DotsAddAnimation>();
        dotImagePrefab = transform.Find("DotImage").gameObject;
        dotImagePrefab.SetActive(false);

        playerInfoGO = gc.playerInfoMenuGUI.transform.Find("InfoPlayer").gameObject;

        // The finished-level line stays hidden until SetDotsFinishedAdding receives a nonzero
        // count in the finishedLevel state.
        dotsTextFinishedLevelToAddGO.SetActive(false);
    }
    


    void Update()
    {
        if (dotAnims.Count > 0)
        {
            // i advances only when nothing is removed, since RemoveAt shifts the next entry into
            // slot i. Destroy removes the DotsAddAnimation component, not the dot object it
            // spawned.
            for (int i = 0; i < dotAnims.Count; )
            {
                if (dotAnims[i].animTime >= 1f)
                {
                    Destroy(dotAnims[i]);
                    dotAnims.RemoveAt(i);
                }
                else i++;
            }
        }
    }

    public void AnimateDotScore(Vector3 from)
    {
        dotsButtonAnimator.StartScaleAnimation(0.3f, 1.4f, 1f);
    }
	

    public void SetDots(ObscuredLong dotsScore, ObscuredLong dotsAddingCount)
    {
        if (initialised == false)
            Start();

        // The text is the score, a space and the localised Dots.Key word; SetDotsFinishedAdding
        // then shows or hides the pending count.
        dotsText.text = dotsScore.ToString() + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Dots.Key");
        SetDotsFinishedAdding((int)dotsAddingCount);
    }

    public void SetDotsFinishedAdding(int dotsScore)
    {
        // Outside the finishedLevel state the call does nothing and leaves the line as it was.
        if (gc.GetState() != GameController.GameState.finishedLevel)
            return;

        if (initialised == false)
            Start();

        // Zero hides the line. Any other count shows Finished_AddingDots.Key, the count and
        // Dots.Key, separated by spaces.
        if (dotsScore == 0)
        {
            dotsTextFinishedLevelToAddGO.SetActive(false);
        }
        else
        {
            dotsTextFinishedLevelToAddGO.SetActive(true);
            dotsTextFinishedLevelToAdd.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Finished_AddingDots.Key") + " " + dotsScore.ToString() + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Dots.Key");
        }
    }

    public void InitExtraPowerButtons(bool hideZeroItemButtons)
    {
        // g is the first button's lockXOffset and h is the step. With -0.415 and 0.28, the four
        // buttons get -0.415, -0.135, 0.145 and 0.425.
        float g = -0.415f;
        float h = 0f + 0.28f;
        
        // The button objects are looked up only on the first call; later calls reuse them.
        if (slowSnakeExtraGO == null)
        {
            slowSnakeExtraGO = transform.Find("Extras/SlowSnakeExtra").gameObject;
            loseTailExtraGO = transform.Find("Extras/LoseTailExtra").gameObject;
            dotCollectExtraGO = transform.Find("Extras/DotPullingExtra").gameObject;
            speedBoosterExtraGO = transform.Find("Extras/SpeedBoosterExtra").gameObject;
            
            if (slowSnakeExtraGO == null)
                return;
        }

        // Hiding returns before the animators are cached or the counts refreshed.
        if (hideZeroItemButtons)
        {
            slowSnakeExtraGO.SetActive(false);
            loseTailExtraGO.SetActive(false);
            dotCollectExtraGO.SetActive(false);
            speedBoosterExtraGO.SetActive(false);
            return;
        }

        // The buttons are visible only in the finishedLevel and mainMenu states; every other state
        // hides them.
        if (gc.GetState() == GameController.GameState.finishedLevel
            || gc.GetState() == GameController.GameState.mainMenu)
        {
            slowSnakeExtraGO.SetActive(true);
            loseTailExtraGO.SetActive(true);
            dotCollectExtraGO.SetActive(true);
            speedBoosterExtraGO.SetActive(true);
        }
        else
        {
            slowSnakeExtraGO.SetActive(false);
            loseTailExtraGO.SetActive(false);
            dotCollectExtraGO.SetActive(false);
            speedBoosterExtraGO.SetActive(false);
        }
        // Animators, sprite names and offsets are set once, on the first call that reaches this
        // point.
        if (slowButtonAnimator == null)
        {
            slowButtonAnimator = slowSnakeExtraGO.transform.GetComponent <ButtonAnimator>();
            slowButtonAnimator.SetSpriteName("GUI/Items/SlowDownPowerButton");
            loseTheTailButtonAnimator = loseTailExtraGO.transform.GetComponent<ButtonAnimator>();
            loseTheTailButtonAnimator.SetSpriteName("GUI/Items/LoseTailPowerButton");
            dotCollectButtonAnimator = dotCollectExtraGO.transform.GetComponent<ButtonAnimator>();
            dotCollectButtonAnimator.SetSpriteName("GUI/Items/DotPullingPowerButton");
            speedBoosterButtonAnimator = speedBoosterExtraGO.transform.GetComponent<ButtonAnimator>();
            speedBoosterButtonAnimator.SetSpriteName("GUI/Items/SpeedBoosterButton");
            

            slowSnakeExtraGO.transform.GetComponent<ButtonAnimator2>().lockXOffset = g;
            g += h*1f;
            loseTailExtraGO.transform.GetComponent<ButtonAnimator2>().lockXOffset = g;
            g += h*1f;
            dotCollectExtraGO.transform.GetComponent<ButtonAnimator2>().lockXOffset = g;
            g += h*1f;
            speedBoosterExtraGO.transform.GetComponent<ButtonAnimator2>().lockXOffset = g;
            g += h*1f;
        }

        // Each count shown is won plus bought items.
        slowButtonAnimator.SetAmount(gc.scoreManager.extraWonSlowPower + gc.scoreManager.extraBoughtSlowPower);
        loseTheTailButtonAnimator.SetAmount(gc.scoreManager.extraWonShortTailPower + gc.scoreManager.extraBoughtShortTailPower);
        dotCollectButtonAnimator.SetAmount(gc.scoreManager.extraWonDotPullingPower + gc.scoreManager.extraBoughtDotPullingPower);

        // The speed booster shows at most 1: it shows 1 when either its won or bought count is
        // nonzero, and 0 otherwise. Example: 2 won and 0 bought still shows 1.
        if (gc.scoreManager.extraWonSpeedBooster != 0 || gc.scoreManager.extraBoughtSpeedBooster != 0)
        {
            speedBoosterButtonAnimator.SetAmount(1);
        }
        else
            speedBoosterButtonAnimator.SetAmount(0);



    }
    public void ShowHideButtons(bool hide)
    {
        if (hide)
        {
            slowButtonAnimator.Hide();
            loseTheTailButtonAnimator.Hide();
            dotCollectButtonAnimator.Hide();
            speedBoosterButtonAnimator.Hide();
        }
        else
        {
            slowButtonAnimator.Show();
            loseTheTailButtonAnimator.Show();
            dotCollectButtonAnimator.Show();
            speedBoosterButtonAnimator.Show();
        }
    }


    public void HidePlayerInfo()
    {
        // playerInfoGO is set only by Start, so before Start runs this call does nothing.
        if (playerInfoGO != null)
            playerInfoGO.SetActive(false);
    }

}
