using UnityEngine;

/// <summary>
/// Wallet element.
/// </summary>
public class WalletElement
{
    /// <summary>
    /// Each wallet method calls the Java method of the same name on this object. None of them
    /// returns a value here.
    /// </summary>
    private AndroidJavaObject aObj;

    private string walletElement;

    // Create your plugin object.
    public WalletElement(string walletElement)
    {
        // The Java class is looked up by this full name, which works only on Android with the
        // plugin present.
        aObj = new AndroidJavaObject("com.vmax.unity.plugin.android.WalletElementPlugin", new object[] { walletElement });
        this.walletElement = walletElement;
    }


    // Call method in your plugin object.
    public void setWalletListener()
    {
        aObj.Call("setWalletListener");
    }

    /// <summary>
    /// Sets the name of the callback handler.
    /// </summary>
    /// <param name="callbackHandlerName">Callback handler name.</param>
    public void setCallbackHandlerName(string callbackHandlerName)
    {
        aObj.Call("setCallbackHandlerName", callbackHandlerName);
    }

    /// <summary>
    /// Gets the total virtual currency.
    /// </summary>
    public void getTotalVirtualCurrency()
    {
        aObj.Call("getTotalVirtualCurrency");
    }

    /// <summary>
    /// The amount is passed as a string and is not parsed here.
    /// </summary>
    public void awardVirtualCurrency(string currency)
    {
        aObj.Call("awardVirtualCurrency", currency);
    }

    public void spendVirtualCurrency(string currency)
    {
        aObj.Call("spendVirtualCurrency", currency);
    }

    public void setCurrencyIcon(string drawableIconName)
    {
        aObj.Call("setCurrencyIcon", drawableIconName);
    }
}
