/*
 * Shows localized info messages and logos, then hides them all once after a fixed delay. Awake
 * fills two texts from the localization manager and caches the ButtonAnimator of seven named
 * children. Update counts the delay down each frame, and when it runs out it calls Hide on each
 * cached animator a single time.
 */
using UnityEngine;


using UnityEngine.SceneManagement;

using UnityEngine.UI;



public class titlesControler : MonoBehaviour {

    private ButtonAnimator b1;
    private ButtonAnimator b2;
    private ButtonAnimator b3;
    private ButtonAnimator b4;
    private ButtonAnimator garmevia;
    private ButtonAnimator panel;
    private ButtonAnimator unityLogo;


    /// <summary>
    /// Stops the hide step from repeating on every frame after the countdown ends.
    /// </summary>
    private bool titlesHidden;

    /// <summary>
    /// Seconds left before hiding. At 60 fps this is about 150 frames.
    /// </summary>
    float waitTime = 2.5f;

    void Awake()
    {
        this.transform.Find("InfoMessageText1").gameObject.GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("Info_1");
        this.transform.Find("InfoMessageText3").gameObject.GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("Info_2");
        // If a named child is missing, Find returns null and Awake throws here.
        b1 = this.transform.Find("InfoMessageText1").gameObject.transform.GetComponent<ButtonAnimator>();
        b2 = this.transform.Find("InfoMessageText2").gameObject.transform.GetComponent<ButtonAnimator>();
        b3 = this.transform.Find("InfoMessageText3").gameObject.transform.GetComponent<ButtonAnimator>();
        b4 = this.transform.Find("InfoMessageText4").gameObject.transform.GetComponent<ButtonAnimator>();
        garmevia = this.transform.Find("GarmeViaLogo").gameObject.transform.GetComponent<ButtonAnimator>();
        panel = this.transform.Find("Panel").gameObject.transform.GetComponent<ButtonAnimator>();
        unityLogo = this.transform.Find("UnityLogo").gameObject.transform.GetComponent<ButtonAnimator>();
    }

    // Update is called once per frame

    void Update () {

        if (waitTime > 0f)
        {
            // This can push the value slightly below zero; the hide branch then runs on the next
            // frame.
            waitTime -= Time.deltaTime;
        }
        else if (this.titlesHidden == false)
        {
            b1.Hide();
            b2.Hide();
            b3.Hide();
            b4.Hide();
            garmevia.Hide();
            panel.Hide();
            unityLogo.Hide();
            this.titlesHidden = true;
        }
    }
}
