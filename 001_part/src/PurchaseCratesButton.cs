/*
 * A purchase button that reads its crate count and price from two text labels; int.Parse throws
 * when the count text is not an integer.
 */
using UnityEngine;

public class PurchaseCratesButton : FPLUIAnimatedButton
{
	[SerializeField] 
	private BELVONIAText _amountOfCrates = default( BELVONIAText );
	
	[SerializeField]
	private BELVONIAText _price = default( BELVONIAText );
	
	public int AmountOfCrates
	{
		get
		{
			return int.Parse( _amountOfCrates.Text );
		}
	}
	
	public string Price
	{
		get
		{
			return _price.Text;
		}
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
}
