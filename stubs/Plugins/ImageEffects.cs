// Stand-in for the engine's Standard Assets image effects (plain stand-in: nothing is rendered;
// TiltShift only keeps the values that CameraFollow sets by reflection, by these field names).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
	}

	public class TiltShift : PostEffectsBase
	{
		public float blurArea;
		public float maxBlurSize;
		public int downsample;
	}
}
