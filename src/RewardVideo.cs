/*
 * Wraps a Java RewardVideoPlugin created for one wallet element name; each setter passes its
 * argument to the Java method of the same name. setCustomData first serializes the dictionary into
 * a flat JSON object of string pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class RewardVideo {
	private AndroidJavaObject aObj = null;

	public RewardVideo(string walletElementName)
	{
		aObj = new AndroidJavaObject ("com.vmax.unity.plugin.android.RewardVideoPlugin", walletElementName);
	}

	public void setDelegate()
	{
		aObj.Call ("setDelegate");
	}

	public void setCallbackHandlerName(string callbackHandlerName)
	{
		aObj.Call ("setCallbackHandlerName", callbackHandlerName);
	}

	public void setPrePopupEnabled(bool enabled)
	{
		aObj.Call ("setPrePopupEnabled", enabled);
	}
	public void setPostPopupEnabled(bool enabled)
	{
		aObj.Call ("setPostPopupEnabled", enabled);
	}

	public void setNoFillPopupEnabled(bool enabled)
	{
		aObj.Call ("setNoFillPopupEnabled", enabled);
	}

	public void setImpressionCapPopupEnabled(bool enabled)
	{
		aObj.Call ("setImpressionCapPopupEnabled", enabled);
	}

	public void setAdInterruptedPopup(bool enabled)
	{
		aObj.Call ("setAdInterruptedPopup", enabled);
	}

	public void setCustomData(Dictionary<string, string>  dictionary)

	{
		string dicValue = FromDictionaryToJson(dictionary);
		Debug.Log ("Json :" +dicValue);
		aObj.Call ("setCustomData",dicValue );
	}
	private string FromDictionaryToJson(Dictionary<string, string> dictionary)
	{
		// Example: pairs a→1 and b→2 give {"a":"1","b":"2"}; an empty dictionary gives {} because
		// there is no trailing comma to trim. Pair order follows the dictionary's enumeration.
		string json = "{";
		foreach(var keyValuePair in dictionary)
		{
			json = json + "\"" + Escape(keyValuePair.Key) + "\":" + "\"" +Escape(keyValuePair.Value)+ "\"" + ",";
		}
		if (json.EndsWith(","))
		{
			json = json.Substring(0, json.Length-1);
		}
		json = json + "}";
		return json;
	}

	/// <summary>
	/// Escapes a backslash, a double quote and a newline, so that the text stays one JSON string.
	/// </summary>
	private static string Escape(string text)
	{
		// Backslashes are doubled first so those added for quotes and newlines are not doubled
		// again; text must be non-null, since Replace is called on it.
		return text.Replace ("\\", "\\\\").Replace ("\"", "\\\"").Replace ("\n", "\\n");
	}
}
