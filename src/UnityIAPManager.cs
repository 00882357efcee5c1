/*
 * Holds localized title, description and price strings; init has no body.
 */
using UnityEngine;

public class UnityIAPManager : MonoBehaviour
{
	public string localizedTitle;
	public string localizedDescription;
	public string localizedPriceString;

    public void init()
	{
	}
}
