/// <summary>
/// A local device notification that can be scheduled.
/// </summary>
public interface GameLocalNotification
{
	void Schedule();
}
