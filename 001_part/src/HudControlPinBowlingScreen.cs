/*
 * Adds nothing of its own; all behaviour comes from HudControlsScreen.
 */
using UnityEngine;

public class HudControlPinBowlingScreen : HudControlsScreen
{
}
