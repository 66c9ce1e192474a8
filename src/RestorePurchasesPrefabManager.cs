/*
 * Shows a restore-purchases panel whose title and button both use the localized
 * "shopLabelRestorePurchases" string. Button presses go to the ShopPageController passed to
 * InitMe.
 */
using UnityEngine;

using TMPro;

public class RestorePurchasesPrefabManager : MonoBehaviour {

	[SerializeField] TextMeshProUGUI PanelTitle;
	[SerializeField] TextMeshProUGUI ButtonLabel;

	ShopPageController mShopPageController;

	public void InitMe(ShopPageController mmShopPageController){
		mShopPageController=mmShopPageController;
		
		PanelTitle.text=MyLocalizedStrings.current.GetLocalizedString("shopLabelRestorePurchases");
		ButtonLabel.text=MyLocalizedStrings.current.GetLocalizedString("shopLabelRestorePurchases");
	}

	/// <summary>
	/// Relies on InitMe having stored the controller first.
	/// </summary>
	public void Restore_BTN(){
		mShopPageController.RestorePurchases();
	}
}
