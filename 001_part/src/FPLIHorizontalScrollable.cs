/// <summary>
/// Content an FPLUISlider can scroll horizontally.
/// </summary>
public interface FPLIHorizontalScrollable
{
	bool IsHorizontalScrollEnabled { get; }
	float HorizontalScrollPercentage { get; set; }
}
