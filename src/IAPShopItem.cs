using UnityEngine;

// One product of the in-app shop. A price string "a/b" gives the price a and the sale price b,
// sold during a sale under the sale sku (prefix_sale + the sku without its prefix).
[System.Serializable]
public class IAPShopItem
{
	public IAPItemType type;
	public bool consumable;
	public string sku;
	public string price;
	public string salesku = string.Empty;
	public string saleprice = string.Empty;
	public Material iconMaterial;
	public Boo.Lang.ICallable purchaseItemCallback;
	public int customValInt1;
	public bool isnew;

	public IAPShopItem(string sku, string price) : this(IAPItemType.InAppPurchase, true, sku, price, null, null, 0) { }
	public IAPShopItem(bool consumable, string sku, string price) : this(IAPItemType.InAppPurchase, consumable, sku, price, null, null, 0) { }
	public IAPShopItem(IAPItemType type, bool consumable, string sku, string price, Material iconMaterial, Boo.Lang.ICallable purchaseItemCallback, int customValInt1)
	{
		this.type = type;
		this.consumable = consumable;
		this.sku = sku;
		this.iconMaterial = iconMaterial;
		this.purchaseItemCallback = purchaseItemCallback;
		this.customValInt1 = customValInt1;
		// The currency sign is dropped so the store can read the amount ("1.49$" -> "1.49").
		string[] p = price.Replace("$", "").Split('/');
		this.price = p[0];
		if (p.Length > 1)
		{
			saleprice = p[1];
			salesku = GameIAPShop_Callbacks.prefix_sale + (sku.StartsWith(GameIAPShop_Callbacks.prefix) ? sku.Substring(GameIAPShop_Callbacks.prefix.Length) : sku);
		}
	}
}
