/*
 * Declares enums that name button hover, click and entrance animation styles, plus the open and
 * close states an animated element can be in.
 */
using UnityEngine;

public enum ButtonHoverAnims {
	Zoom,
	Shrink,
	Glow,
	Wobble,
	Jump
};

public enum ButtonClickedAnims {
	ZoomFade,
	Shrink,
	Fade,
	Wobble,
	Spin,
	Depress,
	DepressPop,
	Glow
};

public enum AnimState {
	INIT,
	OPENING,
	OPEN,
	OPEN_DISABLED,
	OPEN_DISABLED_ACTIVE,
	CLOSING,
	CLOSED
};

public enum ButtonAnims {
	Zoom,
	ZoomPop,
	Fade,
	FadeZoom,
	FadeZoomPop,
	Spin,
	SpinZoom,
	SpinZoomPop,
	SpinZoomFadePop,
	Fall,
	FallFade,
	SpinFallFade,
	SpinFall,
	SlideIn,
	/// <summary>
	/// None is listed last, so a ButtonAnims left at its default value of zero means Zoom, not
	/// None.
	/// </summary>
	None
}
