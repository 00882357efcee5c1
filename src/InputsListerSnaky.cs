/*
 * Shows a per-frame readout for the connected controllers on UI Text fields: name suffixes, raw
 * names, D-pad axes, stick axes and 20 button states. Awake finds the non-public Texts by child
 * name, so the hierarchy must hold those names, while the public Texts it writes must be assigned
 * in the inspector. Update loops over Input.GetJoystickNames and builds input-manager names
 * prefixed "Joystick n" for each controller. It writes either the two remote axes or the four
 * stick axes, depending on whether the name ends with "Remote". Fields shared by all controllers
 * end up showing the last controller in the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputsListerSnaky : MonoBehaviour
{
    public Text infoLabel;
    public Text infoValue;
    public Text infoValue2;

    public Text connected1Label;
    public Text connected2Label;

    public Text SelectButton;
    public Text MenuButton;

    public Text DPadJoystick1;
    public Text DPadJoystick2;

    /// <summary>
    /// Found in Awake from the children "Remote Axis x (1)" and "Remote Axis y (2)", and written
    /// only for controllers whose name ends with "Remote".
    /// </summary>
    Text RemoteAxisX;
    Text RemoteAxisY;

    Text JoystickAxisX;
    Text JoystickAxisY;
    /// <summary>
    /// Found by child name in Awake and written for each controller whose name does not end with
    /// "Remote".
    /// </summary>
    Text JoystickAxisXLeftStick;
    Text JoystickAxisYLeftStick;
    Text JoystickAxisXRightStick;
    Text JoystickAxisYRightStick;

    /// <summary>
    /// debugStr1 to debugStr4 show the raw name and six-character suffix of controllers 1 and 2.
    /// debugStr5 is set to "Found Remote" when a remote is seen, and nothing here clears it.
    /// </summary>
    public Text debugStr1;
    public Text debugStr2;
    public Text debugStr3;
    public Text debugStr4;
    public Text debugStr5;


    /// <summary>
    /// Index i shows the state of KeyCode.JoystickButton i, for 0 to 19.
    /// </summary>
    Text[] button = new Text[20];
    // Use this for initialization
    void Awake()
    {
        infoLabel.text = string.Empty;
        infoValue.text = string.Empty;
        infoValue2.text = string.Empty;

        // Example path: "Buttons/Button 0 value". A missing child makes FindChild return null, and
        // the .gameObject access then throws.
        for (int i = 0; i < 20; i++)
        {
            string tempStr = "Buttons/Button " + i.ToString() + " value";
            button[i] = transform.FindChild(tempStr).gameObject.GetComponent<Text>();
        }
        RemoteAxisX= transform.FindChild("Remote Axis x (1)").gameObject.GetComponent<Text>();
        RemoteAxisY = transform.FindChild("Remote Axis y (2)").gameObject.GetComponent<Text>();

        JoystickAxisXLeftStick = transform.FindChild("JoystickAxisXLeftStick").gameObject.GetComponent<Text>();
        JoystickAxisYLeftStick = transform.FindChild("JoystickAxisYLeftStick").gameObject.GetComponent<Text>();

        JoystickAxisXRightStick= transform.FindChild("JoystickAxisXRightStick").gameObject.GetComponent<Text>();
        JoystickAxisYRightStick = transform.FindChild("JoystickAxisYRightStick").gameObject.GetComponent<Text>();

    }

    // Update is called once per frame
    void Update()
    {
        string tempName;
        int tempJoy;
        string tempConString;

        // With no controllers the loop body never runs, so the per-controller texts keep their
        // last values and only the button section below updates.
        string[] controllers = Input.GetJoystickNames();
        for (int i = 0; i < controllers.Length; i++)
        {
            // tempJoy is the 1-based joystick number used in input names, so array index 0 maps to
            // "Joystick 1".
            tempJoy = i + 1;
            tempConString = tempJoy.ToString();
            string tempSubString = controllers[i];
            // Keeps the last six characters, so a 20-character name keeps indices 14 to 19, and
            // shorter names are shown whole. The guard avoids the negative start index that
            // Substring rejects.
            if (tempSubString.Length >= 6)
            {
                tempSubString = controllers[i].Substring(tempSubString.Length - 6, 6);
            }
            // connected1Label is shared, so after the loop it shows the suffix of the last
            // controller.
            connected1Label.text = "SubStr:" + tempSubString;
            // These readouts depend only on controllers 1 and 2, not on i, so each iteration
            // writes them again with the same values.
            if (controllers.Length > 0)
            {
                tempSubString = controllers[0];
                if (tempSubString.Length >= 6)
                {
                    tempSubString = controllers[0].Substring(tempSubString.Length - 6, 6);
                }
                debugStr1.text = controllers[0];
                debugStr2.text = tempSubString;
            }
            if (controllers.Length > 1)
            {
                tempSubString = controllers[1];
                if (tempSubString.Length >= 6)
                {
                    tempSubString = controllers[1].Substring(tempSubString.Length - 6, 6);
                }
                debugStr3.text = controllers[1];
                debugStr4.text = tempSubString;
            }

            // Example: i = 1 gives the prefix "Joystick 2", so the D-pad reads entries such as
            // "Joystick 2 DPad Left".
            string tempStr = "Joystick " + tempConString;
            // Only joysticks 1 and 2 have D-pad texts, so a third controller updates the sticks
            // but no D-pad line.
            if (tempJoy == 1)
            {
                // These floats use default formatting rather than F2, so the number of decimals
                // varies.
                DPadJoystick1.text="L:"+ Input.GetAxis(tempStr + " DPad Left")+" R:"+
                    Input.GetAxis(tempStr + " DPad Right") +  " U:"+ Input.GetAxis(tempStr + " DPad Up")+" D:"+
                    Input.GetAxis(tempStr + " DPad Down");
            }
            if (tempJoy == 2)
            {
                DPadJoystick2.text = "L:" + Input.GetAxis(tempStr + " DPad Left") + " R:" +
                    Input.GetAxis(tempStr + " DPad Right") + " U:" + Input.GetAxis(tempStr + " DPad Up") + " D:" +
                    Input.GetAxis(tempStr + " DPad Down");
            }

            // The remote branch is chosen by controller i's own name, not by tempSubString, which
            // the readouts above have left holding controller 1's or 2's suffix.
            if (controllers[i].EndsWith("Remote"))
            {
                debugStr5.text = "Found Remote";
                tempName = tempStr + " Horizontal Left Stick";
                // Shows GetAxis beside GetAxisRaw, which returns the value without the input
                // manager's smoothing.
                RemoteAxisX.text = string.Empty + Input.GetAxis(tempName).ToString("F2")+"  Raw:"+ Input.GetAxisRaw(tempName).ToString("F2");

                tempName = tempStr + " Vertical Left Stick";
                RemoteAxisY.text = string.Empty + Input.GetAxis(tempName).ToString("F2") + "  Raw:" + Input.GetAxisRaw(tempName).ToString("F2");

            }
            else
            {

                // With two non-remote controllers, joystick 2 is written last and replaces
                // joystick 1's stick values each frame.
                tempName = "Joystick " + tempConString + " Horizontal Left Stick";
                JoystickAxisXLeftStick.text = string.Empty + Input.GetAxis(tempName).ToString("F2") + "  Raw:" + Input.GetAxisRaw(tempName).ToString("F2");

                tempName = "Joystick " + tempConString + " Vertical Left Stick";
                JoystickAxisYLeftStick.text = string.Empty + Input.GetAxis(tempName).ToString("F2") + "  Raw:" + Input.GetAxisRaw(tempName).ToString("F2");

                tempName = "Joystick " + tempConString + " Horizontal Right Stick";
                JoystickAxisXRightStick.text = string.Empty + Input.GetAxis(tempName).ToString("F2") + "  Raw:" + Input.GetAxisRaw(tempName).ToString("F2");

                tempName = "Joystick " + tempConString + " Vertical Right Stick";
                JoystickAxisYRightStick.text = string.Empty + Input.GetAxis(tempName).ToString("F2") + "  Raw:" + Input.GetAxisRaw(tempName).ToString("F2");

            }
        }


        // count advances once per block below, so the block order must match button indices 0 to
        // 19, and a 21st block would run past the array.
        string up = "up";
        string down = "down";
        int count = 0;
        // JoystickButtonN matches button N on any controller, so this column does not show which
        // controller was pressed.
        if (Input.GetKey(KeyCode.JoystickButton0))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton1))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton2))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton3))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton4))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton5))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text =  up;
        }

        if (Input.GetKey(KeyCode.JoystickButton6))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton7))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton8))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }





        if (Input.GetKey(KeyCode.JoystickButton9))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton10))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton11))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton12))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton13))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton14))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton15))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton16))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton17))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        if (Input.GetKey(KeyCode.JoystickButton18))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }

        // In this last block count is 19, and it ends at 20, the array length.
        if (Input.GetKey(KeyCode.JoystickButton19))
        {
            button[count++].text = down;
        }
        else
        {
            button[count++].text = up;
        }
    }
}
