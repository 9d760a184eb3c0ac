/*
 * Creates the Java offerwall plugin object for a wallet element name and keeps it in aObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class Offerwall {
	private AndroidJavaObject aObj = null;

	public Offerwall(string walletElementName)
	{
		aObj = new AndroidJavaObject ("com.vmax.unity.plugin.android.OfferwallPlugin", walletElementName);
	}

}
