/*
 * Declares only fields: two GUI styles, two textures and a string.
 */
using UnityEngine;

public class IOSNativeSocialShare : MonoBehaviour {

	private GUIStyle style;

	private GUIStyle style2;


	public Texture2D drawTexture;
	public Texture2D textureForPost;
	private string sharedString;
}
