/*
 * Shows a cross-promotion through an Android Java object that is created once and kept in a static
 * field; SetAllowAd does nothing until Show has created it.
 */
using UnityEngine;

public class TelbetorCrossSell
{
    private static AndroidJavaObject _crossSellObject;

    public static string Show()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (_crossSellObject == null)
        {
            _crossSellObject = new AndroidJavaObject("com.telbetor.promotion.CrossSell");
        }

        // Passes the current Unity activity and a fixed URL string, and returns the string the
        // Java method gives back.
        return _crossSellObject.Call<string>("ShowCrossSell", new object[]{unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"), "http://crosspromo.example/iphone/pushnotification/interstitiel_android.php?app=qubes"});
    }

    public static void SetAllowAd(bool adAllowed)
    {
        if (_crossSellObject != null)
        {
            _crossSellObject.Call("SetAllowAd", new object[]{adAllowed});
        }
    }
}
