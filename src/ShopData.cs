/*
 * Shop configuration: diamond packs with count, discount and store product ID, plus the gold
 * exchange. Create builds defaults, leaving the chip fields and every pack's Price at zero.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class ShopData {

	public List<ShopItem> ShopItems;

	public int GoldCount;
	public int GoldCost;//花费的钻石

	public int ChipCount;
	public int ChipCost;//花飞的钻石

	public static ShopData Create () {
		ShopData d = new ShopData();

		d.GoldCount = 500;
		d.GoldCost = 50;

		List<ShopItem> items = new List<ShopItem>();
		d.ShopItems = items;
		// 赠额 折扣
		items.Add( new ShopItem( 48, 0.2f, "com.syravel.tapdevil.diamond01" ) );
		items.Add( new ShopItem( 158, 1.0f, "com.syravel.tapdevil.diamond02"  ) );
		items.Add( new ShopItem( 288, 1.4f, "com.syravel.tapdevil.diamond03"  ) );
		items.Add( new ShopItem( 588, 2.7f, "com.syravel.tapdevil.diamond04"  ) );
		items.Add( new ShopItem( 1888, 5.3f, "com.syravel.tapdevil.diamond05" ) );

		return d;
	}
}

public class ShopItem {

	[XmlAttribute("co")]
	public int Count;
	[XmlAttribute("di")]
	public float Discount;
	[XmlAttribute("id")]
	public string ID;

	/// <summary>
	/// Only Price is serialised; PriceStr is rebuilt at runtime from Price or from the store's
	/// localized price.
	/// </summary>
	[XmlIgnore]
	public string PriceStr;
	[XmlAttribute("pr")]
	public float Price;

	public ShopItem () {}

	public ShopItem ( int c, float d, string id ) {
		Count = c;
		Discount = d;
		ID = id;
	}
}
