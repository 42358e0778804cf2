using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdHandler : MonoBehaviour {

	public static VideoAdHandler instance;
	private System.Action callBack;
	
	void OnEnable(){
		// The handler kept from an earlier load of the scene stays; this copy goes.
		if(instance != null && instance != this){
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
	void Start () {

		Advertisement.Initialize(vg_interstitial.unityAdsid, false);
	}

	/// <summary>
	/// Only the latest callback is kept; a second request before completion replaces the first. cb
	/// must not be null.
	/// </summary>
	public void ShowAdvertisement(System.Action cb){
		callBack = cb;
		UnityAdsHelper.ShowAd(null, OnVideoCompleted);
	}

	void OnVideoCompleted()
	{
		callBack();
	}
}
