/*
 * Popup variants NORMAL, AD and SINGLE_BUTTON. NORMAL is the zero default.
 */
using UnityEngine;

public enum PopupStyle
{
	NORMAL,
	AD,
	SINGLE_BUTTON
}
