// Stand-in for the ad plug-in (SA_Singleton, AndroidAdMobController): it shows no ad and only logs what it was asked.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	static T inst;
	public static T instance
	{
		get
		{
			if (inst == null) inst = new GameObject(typeof(T).Name).AddComponent<T>();
			return inst;
		}
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public int interstitialRequests;
	public void LoadInterstitialAd()
	{
		interstitialRequests++;
		Debug.Log("[ads stand-in] interstitial asked; no ad shown");
	}
}
