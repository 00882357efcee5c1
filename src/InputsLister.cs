/*
 * Shows a live readout of two joysticks on UI Text children: connected names from
 * Input.GetJoystickNames, 28 axes per joystick as two-decimal numbers and 20 buttons as up or
 * down. Awake looks up each Text by a child path built from the joystick, axis or button number,
 * so the hierarchy must hold those exact names. Update rewrites the texts every frame. It reads
 * axes through input-manager entries named "Axis n" and "J2 Axis n", which must exist in the
 * project's input settings, since Input.GetAxis throws on an unknown name.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputsLister : MonoBehaviour
{
    public bool touchesEnabledSetting = false;

    public Text connectedLabel;
    public Text connectedValue;
    public Text infoLabel;
    public Text infoValue;
    public Text infoValue2;

    public Text connectedLabel_j2;
    public Text connectedValue_j2;

    /// <summary>
    /// One Text per axis, where index i shows axis i+1, matching the 1-based axis numbers used in
    /// Awake and Update.
    /// </summary>
    Text[] axis=new Text[28];
    /// <summary>
    /// One Text per button, where index i shows button i, because button numbers start from 0.
    /// </summary>
    Text[] button = new Text[20];

    Text[] axisJ2 = new Text[28];
    Text[] buttonJ2 = new Text[20];

    // Use this for initialization
    void Awake()
    {
        infoLabel.text = string.Empty;
        infoValue.text = string.Empty;
        infoValue2.text = string.Empty;

        // FindChild takes a slash-separated path through an intermediate child. If a path is
        // missing, FindChild returns null and the .gameObject access throws, ending Awake early.
        for (int i = 0; i < 28; i++)
        {
            // Example: i = 0 gives the path "Joystick 1/Axis 1 value".
            string tempStr = "Joystick 1/Axis " + (i + 1).ToString() + " value";
            axis[i] = transform.FindChild(tempStr).gameObject.GetComponent<Text>();
        }

        for (int i = 0; i < 20; i++)
        {
            // Example: i = 0 gives "Joystick 1/Button 0 value".
            string tempStr = "Joystick 1/Button " + i.ToString() + " value";
            button[i] = transform.FindChild(tempStr).gameObject.GetComponent<Text>();
        }
        for (int i = 0; i < 28; i++)
        {
            string tempStr = "Joystick 2/Axis " + (i + 1).ToString() + " value";
            axisJ2[i] = transform.FindChild(tempStr).gameObject.GetComponent<Text>();
            Debug.Log("set");
        }

        for (int i = 0; i < 20; i++)
        {
            string tempStr = "Joystick 2/Button " + i.ToString() + " value";
            buttonJ2[i] = transform.FindChild(tempStr).gameObject.GetComponent<Text>();
        }

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Names are read again every frame, so the labels follow the current controller list.
        string[] controllers = Input.GetJoystickNames();
        // Index 0 is shown as joystick 1 and index 1 as joystick 2, so with one controller the
        // second panel shows the not-connected text.
        if (controllers.Length> 0 )
        {
            connectedLabel.text = "Joystick 1 Connected";
            connectedValue.text = controllers[0];
        }
        else
        {
            connectedLabel.text = "No Joysticks Connected";
            connectedValue.text = "If in editor try restarting Unity with Joysick connected";
        }
        if (controllers.Length > 1)
        {
            connectedLabel_j2.text = "Joystick 2 Connected";
            connectedValue_j2.text = controllers[1];
        }
        else
        {
            connectedLabel_j2.text = "No Joysticks Connected";
            connectedValue_j2.text = "...beep beep";
        }

        string tempName;
        // Each axis is read from the entry "Axis n", so i = 4 reads "Axis 5". F2 rounds to two
        // decimals, so 0.5 is shown as "0.50".
        for (int i = 0; i < 28; i++)
        {
            tempName = "Axis " + (i + 1).ToString();
            axis[i].text = string.Empty + Input.GetAxis(tempName).ToString("F2");
        }

        // Joystick 2 uses its own set of input entries prefixed "J2 ", for example "J2 Axis 3".
        for (int i = 0; i < 28; i++)
        {
            tempName = "J2 Axis " + (i + 1).ToString();
            axisJ2[i].text = string.Empty + Input.GetAxis(tempName).ToString("F2");
        }

        // count moves through the button array in step with the key checks below. The twenty
        // blocks must therefore stay in order from JoystickButton0 to JoystickButton19, and a
        // block past 19 would index beyond the 20-element array.
        string up = "up";
        string down = "down";
        int count = 0;
        // KeyCode.JoystickButtonN is not bound to one controller, so pressing button N on any
        // connected joystick shows as down here.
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
            button[count++].text = up;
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
