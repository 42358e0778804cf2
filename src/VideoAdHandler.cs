using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdHandler : MonoBehaviour {

	public static VideoAdHandler instance;
	private System.Action callBack;
	
	void OnEnable(){
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
	void Start () {

		Advertisement.Initialize(vg_interstitial.unityAdsid, false);
	}

	public void ShowAdvertisement(System.Action cb){
		callBack = cb;
		UnityAdsHelper.ShowAd(null, OnVideoCompleted);
	}

	void OnVideoCompleted()
	{
		callBack();
	}
}
