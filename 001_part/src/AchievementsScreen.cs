/*
 * Menu screen that only exposes a back button assigned in the inspector.
 */
using UnityEngine;

public class AchievementsScreen : PolarBowlerMenuScreen
{
    public FPLUIAnimatedButton backButton;
}
