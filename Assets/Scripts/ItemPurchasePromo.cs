/*
 * Starts a shop purchase for the set purchase ID, but guest players and players with an empty type
 * ID must first confirm a dialog and bind their account. Both paths send the purchase with empty
 * second and third arguments and a "Pending" status.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPurchasePromo : MonoBehaviour {
	public string purchaseID;
	public Text textPriceNormal;
	public Text textPriceDiscount;
	public Transform gridItem;

	public void ButtonPurchase() {
		// For guests the purchase runs only inside the bind success callback; a failed bind shows
		// a message and buys nothing.
		if(InfoManager.instance.myPlayer.typeID == "GUEST" || InfoManager.instance.myPlayer.typeID == string.Empty) {
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindnow"), ()=>{
				//BIND PLAYPASS
				PlaypassSDK.bindingAccount((string message) => {
					Debug.Log("Playpass bind account : " + message);
					ShopManager.instance.Purchase(purchaseID, string.Empty, string.Empty, "Pending");
				}, (string message) => {
					MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindfail"));
				});
			});
		}else {
			ShopManager.instance.Purchase(purchaseID, string.Empty, string.Empty, "Pending");
		}
	}
}
