/// <summary>
/// Content an FPLUISlider can scroll vertically.
/// </summary>
public interface FPLIVerticalScrollable
{
	bool IsVerticalScrollEnabled { get; }
	float VerticalScrollPercentage { get; set; }
}
