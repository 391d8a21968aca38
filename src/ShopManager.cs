/*
 * Loads shop data once, binds the Android payment object and formats each price with a ￥ sign and
 * two decimals, 6 becoming ￥6.00; a purchase passes the pack's localized text as both name and
 * description.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {

	public static ShopData ShopData;
	static Bmob AliPay;
	public static bool CanUse = false;

	void Start () {
		Init();
	}

	public static void Init () {
		if ( ShopData == null ) {
			ShopData = Persistence.LoadShop();
		}
		if ( AliPay == null ) {
			AliPay = Bmob.Instance;
			var list = ShopData.ShopItems;
			for( int i = 0; i < list.Count; i++ )
			{
				list[i].PriceStr = string.Format( "￥{0:f2}", list[i].Price );	
			}
			CanUse = true;
		}
	}

	public static void BuyConsumable ( ShopItem item, EventDelegate.Callback callBack ) {
		string desc = string.Format( "{0}{1}x{2}", Internation.GetProperty( "TxtBuy" ), Internation.GetProperty( "TxtDiamond" ), item.Count );
		AliPay.BuyConsumable( callBack, desc, desc, item.Price );
	}
}
