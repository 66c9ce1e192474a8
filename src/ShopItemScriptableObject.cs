/*
 * Holds one shop product's data as an asset: a localized title key, an icon, gem and revive
 * grants, and a store code for each platform.
 */
using UnityEngine;

public class ShopItemScriptableObject : ScriptableObject {

	public string StringID;
	public int	Order;
	public Sprite Icon;
	public bool Highlight;
	public bool isNoAds;

	public bool isConsumable=true;
	public int GiveGems;
	public int GiveRevive;
	
	public string iOS_StoreCode;
	public string Android_StoreCode;
	public string Amazon_StoreCode;
}
