using UnityEngine;

/// <summary>
/// Marker: objects carrying it stay hidden when PolarBowlerUtils.SetVisible shows their hierarchy.
/// </summary>
public class InvisibleElement : MonoBehaviour
{
}
