using UnityEngine;

// A listed shop item: its data, the sku shown (the sale sku during a sale) and the parts of its
// button group. The shop's itemPrefab holds the template parts that each copy is found by.
[System.Serializable]
public class IAPItemObject
{
	public IAPShopItem shopItem;
	public string sku;
	public string descriptionText;
	public GameObject group;
	public GameObject nextPos;
	public GameObject button;
	public GameObject buttondisabled;
	public GameObject itemIcon;
	public GameObject iconGold;
	public GameObject iconGoldDisabled;
	public GameObject newtext;
	public GameObject saletext;
	public GameObject descriptionButton;
	public TextMesh name;
	public TextMesh price;
	public TextMesh priceGold;
	public TextMesh priceDisabled;
	public TextMesh priceGoldDisabled;
}
