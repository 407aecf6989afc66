using UnityEngine;

// Banner, interstitial and rewarded ads through the ad network; kept across scenes.
public class ADManager : MonoBehaviour {
	public static ADManager instance;
	public static object banner;
	public static int rewardAdCount;

	void Awake(){
		instance = GetComponent<ADManager>();
		DontDestroyOnLoad(gameObject);
	}

	public void bannerCreate(){
		if(banner != null){
			return;
		}
		AdNetwork.CreateBanner();
		banner = new object();
	}

	public void bannerShow(){
		AdNetwork.ShowBanner();
	}

	public void bannerHide(){
		AdNetwork.HideBanner();
	}

	public void LoadInterstitialAd(){
		AdNetwork.LoadInterstitial();
	}

	public bool IsInterstisialsAdReady{
		get{ return AdNetwork.interstitialReady; }
	}

	// id 0 is the ad after a run: the menu opens once it closes.
	public void ShowInterstitialAd(int id){
		AdNetwork.ShowInterstitial(() => {
			if(id == 0){
				gameManager.instance.mainJoinSet();
			}
		});
	}

	public bool rewardAdReadyGet(){
		return AdNetwork.rewardedReady;
	}

	public void rewardAdShow(){
		AdNetwork.ShowRewarded(() => {
			rewardAdCount ++;
			saveLoadManager.googleAdCountSave();
			UIManager.instance.rewardEffect(gameManager.adGetStarValue);
		});
	}
}
