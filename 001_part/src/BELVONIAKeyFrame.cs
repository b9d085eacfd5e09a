/// <summary>
/// Holds one parsed keyframe: its start frame, length, tween flag, texture index and transform,
/// filled in by the sprite reader.
/// </summary>
public class BELVONIAKeyFrame
{
	public int frame;
	public int length;
	public bool tween;
	public int textureIndex;
	public BELVONIATransformData transformData;

	public BELVONIAKeyFrame (int frame, int length, bool tween, int textureIndex, BELVONIATransformData transformData)
	{
		this.frame = frame;
		this.length = length;
		this.tween = tween;
		this.transformData = transformData;
		this.textureIndex = textureIndex;
	}
}
