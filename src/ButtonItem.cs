/*
 * Groups a button object with its animator and its title, icon and key strings.
 */
using UnityEngine;
internal class ButtonItem
{
    public GameObject go;
    public ButtonAnimator buttonAnimator;
    public string title;
    public string icon;
    public string keyName;
}
