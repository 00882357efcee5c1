using UnityEngine;

// Platform action settings place holders for each platform
[System.Serializable]
public class PlatfromActionSettings
{
    /// <summary>
    /// Serializable so these fields show and save in the inspector of whatever holds them.
    /// </summary>
    public GameObject platform1GOLink;
    public bool openOnOpen = true;
    public bool closeOnClose = true;
}
