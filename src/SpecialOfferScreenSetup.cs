/*
 * Fills the special offer screen's title, item name and description from localization keys, and
 * sets the price text from the billing manager.
 */
using UnityEngine;
using SmartLocalization;

using UnityEngine.UI;



public class SpecialOfferScreenSetup : MonoBehaviour
{
	public void initTexts()
	{
		string temp;
		
		// Setup Texts
		temp = LanguageManager.Instance.GetTextValue("SpecialOffer_title");
		// Paths are relative to this object. If Find returns null, the .gameObject access throws.
		transform.Find("SpecialOffer/OfferTitle").gameObject.GetComponent<Text>().text = temp;
		
		// Setup Texts
		temp = LanguageManager.Instance.GetTextValue("Shop_ValuePack");
		transform.Find("SpecialOffer/ItemNameTitle").gameObject.GetComponent<Text>().text = temp;
		
		
		// Setup Texts
		temp = LanguageManager.Instance.GetTextValue("Shop_ValuePack2");
		transform.Find("SpecialOffer/Description").gameObject.GetComponent<Text>().text = temp;
		
		
		// Setup Texts
		if(BillingManager.localizedPriceSpecialOfferPowerPack!=string.Empty)
		{
			// Only a non-empty localized price overwrites the Price text; otherwise it keeps its
			// existing content.
			transform.Find("SpecialOffer/Price").gameObject.GetComponent<Text>().text = BillingManager.localizedPriceSpecialOfferPowerPack;
		}
	}
}
