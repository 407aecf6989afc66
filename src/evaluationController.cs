/*
 * Drives the rating prompt: a star sprite fills and refills in a loop, opening the store page
 * schedules a 3000-star reward, and either choice resets the play counter and hides the prompt.
 */
using UnityEngine;

public class evaluationController : MonoBehaviour {

	// 트위닝용 UI 들
	public UISprite starSprite;

	// 스위칭용 보울값들
	bool starFillSwitch;

	// 세이브 체크용.
	public static int evaluationChecker;

	void Start () {
		
	}
	
	void Update () {
		
		if(!starFillSwitch)
		{
			// Fills at 1.5 per second, so it goes from empty to full in about 0.67 seconds, then
			// pauses 1 second before resetting.
			starSprite.fillAmount = Mathf.MoveTowards (starSprite.fillAmount , 1.0f , Time.deltaTime * 1.5f);
			if(starSprite.fillAmount == 1.0f)
			{
				Invoke ("starFillInit" , 1.0f);
				starFillSwitch = true;
			}
		}
		
	}
	
	void starFillInit()
	{
		starSprite.fillAmount = 0.0f;
		starFillSwitch = false;
	}
	
	void openURL()
	{
		Invoke ("starPlus" , 1);
		
		cancle ();
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.Tallavik.Space");
		
	}
	
	void starPlus()
	{
		UIManager.instance.rewardEffect (3000);

		evaluationChecker = 1;
		saveLoadManager.evalationSave ();

		// An evaluation count of -1 is stored after rating, while cancle stores 0.
		UIManager.evaluationCount = -1;
		saveLoadManager.playCountSave ();
	}
	
	void cancle()
	{
		UIManager.evaluationCount = 0;
		saveLoadManager.playCountSave ();
		this.gameObject.SetActive (false);
	}
}
