using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// The component also runs in the editor without entering play mode.
/// </summary>
[ExecuteInEditMode]     // Run in edit mode as well as in play mode
public class SaveHDRScreenshot : MonoBehaviour
{
    public bool takeScreenShot = false;
    /// <summary>
    /// Range attributes clamp the inspector sliders; antiAlias 1 to 8 samples, resolution 16 to
    /// 4096 pixels.
    /// </summary>
    [Range(1, 8)]
    public int antiAlias = 1;               // Anti aliasing samples
    [Range(16, 4096)]
    public int resolution = 1024;           // Width and height of the cubemap rendered
}
