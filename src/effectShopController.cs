/*
 * Runs the effect shop screen: a grid of effect buttons, an option panel for the chosen effect's
 * color, size and distance, and a random pack purchase. Button state is built from gameManager's
 * ownership, color and new-badge arrays, and each change is written back through saveLoadManager.
 * Selecting an effect moves the select sign and opens the option panel with sliders seeded from
 * the stored color converted to HSB; each slider move then recolors the preview. Completing the
 * panel stores the choices. Buying picks a random unowned effect, charges the pack price and plays
 * an opening animation that must finish before buyEffectExit can close it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class effectShopController : MonoBehaviour {

	public int effectNum;

	public Transform UIgrid;
	public UISprite[] effectButtons;
	public GameObject effectScroll;
	public GameObject effectScrollBar;
	public GameObject colorSelector;
	public GameObject starValueLabel;
	public GameObject backButton;
	public Transform selectSign;
	public UISprite colorSelectGuide;
	public UISprite saturation_bar;
	public UISprite saturation_back;
	public UISprite brightness_back;
	public Material guideMaterial;
	public tk2dSprite guideCharacter;
	public ParticleSystem guideEffect;
	public GameObject[] effectPack;
	public UISprite effectPackSprite;
	/// <summary>
	/// Set only when the pack-opening coroutine finishes, so buyEffectExit does nothing while the
	/// animation is still running.
	/// </summary>
	bool buyState;

	public float selectSize;
	public float selectDistance;

	Color selectRgbColor;
	public HSBColor selectHsbColor;

	public UISlider[] hsbSlider = new UISlider[3];
	public UISlider[] transformSlider = new UISlider[2];

	// 색상 관련 UI
	public UILabel ownGuideLabel;

	/// <summary>
	/// Hue, saturation and brightness, each used in the 0 to 1 range; hue is scaled to degrees only
	/// inside ToColor and FromColor.
	/// </summary>
	public struct HSBColor
	{
		public float h;
		public float s;
		public float b;
		public HSBColor(float h, float s, float b)
		{
			this.h = h;
			this.s = s;
			this.b = b;
		}
	}
	
	// 핸드포인트 관련 UI
	public UISprite handPoint;

	public UISlider scrollBar;
	
	/// <summary>
	/// The array is only sized here and is filled in OnEnable; selectButtonSet reads the grid child
	/// directly, so it works before the array has entries.
	/// </summary>
	void Awake () 
	{
		effectButtons = new UISprite[effectNum];

		selectButtonSet(gameManager.selectEffectID, true);

		// The hand pointer stays visible until optionSelectOpen stores the flag value 1.
		if(EncryptedPlayerPrefs.GetInt("effectShopHandPoint") != 1)
		{
			handPoint.gameObject.SetActive (true);
		}
	}

	void OnEnable()
	{
		// Scroll position is kept in UIManager.scrollValue slot 2 across disable and enable.
		scrollBar.value = UIManager.scrollValue [2];

		effectOwnSet ();
	}

	void OnDisable()
	{
		UIManager.scrollValue [2] = scrollBar.value;
	}

	void ownGuideLabelSet()
	{
		ownGuideLabel.text = gameManager.effectOwnNum () + " / " + effectNum;
	}
	
	/// <summary>
	/// Grid children are taken in order, so child i is effect i; each button's child 0 is the icon
	/// and child 1 is the new badge.
	/// </summary>
	void effectOwnSet()
	{
		for(int i = 0; i < effectNum ; i++)
		{
			effectButtons[i] = UIgrid.GetChild(i).GetComponent<UISprite>();
			effectButtons[i].GetComponent<button_int_message>().send_value = i;

			UISprite sprite = effectButtons[i].transform.GetChild(0).GetComponent<UISprite> ();
			sprite.color = gameManager.saveEffectColor [i];

			if(gameManager.effectOwn[i] == true)
			{
				sprite.spriteName = "effect_" + i;
				effectButtons[i].GetComponent<Collider2D>().enabled = true;
			}
			else
			{
				sprite.spriteName = "icon_lockParticle";
				effectButtons[i].GetComponent<Collider2D>().enabled = false;
			}

			// Each pass counts the badge down once, so opening the shop uses up one showing of
			// every badge still above zero.
			newGuideShow(i , false);
			ownGuideLabelSet();
		}
	}

	// color 옵션 여는 함수
	void optionSelectOpen()
	{
		// The window state set here is set back to 2 by optionSelectComplete.
		UIManager.windowState = -2;

		if(EncryptedPlayerPrefs.GetInt("effectShopHandPoint") != 1)
		{
			EncryptedPlayerPrefs.SetInt("effectShopHandPoint" , 1);
			handPoint.gameObject.SetActive (false);
		}

		effectScroll.SetActive (false);
		effectScrollBar.SetActive (false);
		effectPack [0].SetActive (false);

		selectSize = gameManager.selectEffectSize;
		selectDistance = gameManager.selectEffectDistance;

		// 슬라이더 value를 맞추기 위한 코드.
		Color origin = gameManager.saveEffectColor [gameManager.selectEffectID];

		selectRgbColor = origin;

		// Newly bought effects are stored as white, so white is replaced by a fixed default color
		// for the preview and sliders.
		if(selectRgbColor == Color.white)
		{
			selectRgbColor = new Color (0.933f , 0.737f , 0.219f);
			selectHsbColor = FromColor(selectRgbColor);
		}
		else
		{
			selectHsbColor = FromColor(origin);
		}

		hsbSlider [0].value = selectHsbColor.h;
		hsbSlider [1].value = selectHsbColor.s;
		hsbSlider [2].value = selectHsbColor.b;

		// 이펙트 색상들
		colorSelectGuide.color = selectRgbColor;
		
		// The brightness and saturation backgrounds are drawn at full brightness and full
		// saturation of the current hue, so they preview the range each slider covers.
		brightness_back.color = ToColor(new HSBColor(selectHsbColor.h , selectHsbColor.s , 1.0f));
		
		saturation_bar.color = ToColor(new HSBColor (selectHsbColor.h , 1.0f , selectHsbColor.b ));

		colorSelectGuide.spriteName = "effect_" + gameManager.selectEffectID;
		
		guideMaterial.mainTexture = Resources.Load("effectImage/dotLine/effect_"+gameManager.selectEffectID, typeof(Texture)) as Texture;
		
		guideCharacter.spriteId = guideCharacter.GetSpriteIdByName("rocket_"+ gameManager.selectCharacterID);
		
		guideEffect.startColor = selectRgbColor;

		// Size 0 gives 0.026 and size 1 gives 0.156. Distance 0 gives 2 particles/s and distance 1
		// gives 19.6.
		guideEffect.startSize = selectSize * 0.13f + 0.026f;
		guideEffect.emissionRate = selectDistance * 17.6f + 2.0f;

		transformSlider [0].value = selectSize;
		transformSlider [1].value = selectDistance;

		colorSelector.SetActive(true);
		starValueLabel.SetActive (false);
		backButton.SetActive (false);
	}


	/// <summary>
	/// These values reach gameManager only when optionSelectComplete runs.
	/// </summary>
	public void sizeDistanceSelecting(float size, float distance)
	{
		selectSize = size;
		selectDistance = distance;
		guideEffect.startSize = selectSize * 0.13f + 0.026f;
		guideEffect.emissionRate = selectDistance * 17.6f + 2.0f;
	}

	// UISlider 등으로 색상 선택할 시 작동. 츨력 메서드
	public void colorSelecting (float h , float s , float b)
	{
		// Example: h 0.5, s 1, b 1 gives 180 degrees in ToColor and the color (0, 1, 1).
		HSBColor cur_hsb = new HSBColor (h , s , b);
		selectRgbColor = ToColor (cur_hsb);
		selectHsbColor = cur_hsb;

		colorSelectGuide.color = selectRgbColor;
		
		guideEffect.startColor = selectRgbColor;
		
		saturation_bar.color = ToColor (new HSBColor (h , 1.0f , b));
		
		saturation_back.color = new Color(b,b,b,1.0f);

		brightness_back.color = ToColor ( new HSBColor (h , s , 1.0f));
	}

	// The five sliders send their changes here (NGUI eventReceiver).
	void OnSliderChange(float value)
	{
		colorSelecting (hsbSlider [0].value , hsbSlider [1].value , hsbSlider [2].value);
		sizeDistanceSelecting (transformSlider [0].value , transformSlider [1].value);
	}

	// 옵션창에 들어갔다가 나가고 옵션을 저장하는 함수.
	void optionSelectComplete()
	{
		// Writes the panel's color, size and distance into gameManager, tints the button icon and
		// saves, then restores the grid view.
		gameManager.saveEffectColor [gameManager.selectEffectID] = selectRgbColor;
		
		gameManager.selectEffectSize = selectSize;
		gameManager.selectEffectDistance = selectDistance;
		
		UISprite select_effectParticle = effectButtons[gameManager.selectEffectID].transform.GetChild(0).GetComponent<UISprite> ();

		colorSelector.SetActive (false);
		
		effectPack [0].SetActive (true);

		effectScroll.SetActive (true);
		effectScrollBar.SetActive (true);

		select_effectParticle.color = selectRgbColor;
		
		starValueLabel.SetActive (true);
		backButton.SetActive (true);

		saveLoadManager.effectColorDataSave (gameManager.selectEffectID);
		saveLoadManager.effectOptionDataSave ();

		UIManager.windowState = 2;
	}

	// 이펙트 Button 누르면 작동하는 메서드.
	void selectEffect (int id)
	{
		// Passing false for the old id re-enables its collider before the sign is moved to the new
		// button.
		selectButtonSet(gameManager.selectEffectID , false);
		selectButtonSet(id , true);

		gameManager.selectEffectID = id;
		saveLoadManager.effectSelectDataSave (id);

		optionSelectOpen ();
		// Selecting an effect clears its new badge at once, whatever its remaining count.
		newGuideShow (id , true);
	}


	void buyEffect()
	{
		// Returns without charging when every effect is already owned or when the star total is
		// below the pack price.
		int rand = 0;
		bool allOwned = true;
		List<int> unownedList = new List<int> ();

		for(int i = 0; i < effectButtons.Length ; i++)
		{
			if(gameManager.effectOwn[i] == false)
			{
				allOwned = false;
			}
		}

		if(allOwned)
		{
			return;
		}
		
		if(gameManager.effectPackPrice <= gameManager.starValue)
		{
			// 여기에 획득될 아이템 난수 발생.

			int tempRand = 0;

			for(int i = 0; i < gameManager.effectOwn.Length ; i++)
			{
				if(gameManager.effectOwn[i] == false)
				{
					unownedList.Add (i);
				}
			}

			// Random.Range with int bounds excludes the upper bound, so each index in the unowned
			// list has an equal chance.
			tempRand = UnityEngine.Random.Range (0 , unownedList.Count );

			rand = unownedList[tempRand];

			gameManager.starPlus(-1 * gameManager.effectPackPrice);
			gameManager.effectOwn[rand] = true;
			// White marks the effect as uncolored, which optionSelectOpen later swaps for the
			// default color.
			gameManager.saveEffectColor[rand] = Color.white;
			saveLoadManager.effectColorDataSave(rand);
			saveLoadManager.effectBuyDataSave (rand);

			// newGuideSet stores 5 and then shows the badge, which drops the count to 4, so the
			// badge stays for four more shop openings.
			newGuideSet(rand);
			BuySpriteSet(rand);

			achivementManager.instance.effectCollect();

			StartCoroutine(buyPackAnimation_CO(rand));

			googlePlayManager.instance.submitEvent (3 , 1);
		}
	}

	void buyEffectExit()
	{
		if(buyState == true)
		{
			effectPack[0].SetActive(true);
			effectPack[1].SetActive(false);
			UIManager.windowState = 2;
			buyState = false;
		}
	}

	/// <summary>
	/// Starts the new badge countdown for a just-bought effect and saves it.
	/// </summary>
	void newGuideSet(int id)
	{
		gameManager.effectNewValue [id] = 5;
		saveLoadManager.effectNewDataSave (id);

		newGuideShow (id ,false);
	}

	/// <summary>
	/// With zero false, a positive count shows the badge and decrements and saves it, and a count
	/// of zero hides it. With zero true, the count is cleared and the badge is hidden.
	/// </summary>
	void newGuideShow(int id , bool zero)
	{
		UISprite newSprite = effectButtons[id].transform.GetChild (1).GetComponent<UISprite> ();
		if(zero == false)
		{
			if(gameManager.effectNewValue[id] > 0)
			{
				newSprite.gameObject.SetActive (true);
				gameManager.effectNewValue [id]--;
				saveLoadManager.effectNewDataSave (id);
			}
			else
			{
				newSprite.gameObject.SetActive (false);
			}
		}
		else
		{
			gameManager.effectNewValue [id] = 0;
			newSprite.gameObject.SetActive (false);
			saveLoadManager.effectNewDataSave (id);
		}
	}

	void BuySpriteSet(int id)
	{
		UISprite sprite = effectButtons[id].transform.GetChild(0).GetComponent<UISprite> ();
		sprite.spriteName = "effect_" + id;
		sprite.color = gameManager.saveEffectColor [id];

		effectButtons[id].GetComponent<Collider2D>().enabled = true;

		ownGuideLabelSet();
	}

	IEnumerator buyPackAnimation_CO(int id)
	{
		// The overlay is made transparent at once and fades to 0.8 alpha later in the sequence.
		TweenAlpha.Begin(effectPack[2] , 0.0f , 0.0f);

		UIManager.windowState = 100;
		
		Animation anim = effectPack [1].GetComponent<Animation> ();

		effectPackSprite.spriteName = "effect_" + id;

		effectPack [0].SetActive (false);
		effectPack [1].SetActive (true);

		anim.Play ("shopPackage_open");

		soundManager.sfxPlay (5);

		// The waits total 2.1 seconds before buyState is set.
		yield return new WaitForSeconds (1.2f);
		
		soundManager.sfxPlay (2);
		
		yield return new WaitForSeconds (0.3f);
		
		TweenAlpha.Begin(effectPack[2] , 0.3f , 0.8f);

		yield return new WaitForSeconds (0.6f);
		
		buyState = true;
	}

	/// <summary>
	/// True reparents the select sign under the button at local (0, -6.1); false only re-enables
	/// that button's collider.
	/// </summary>
	void selectButtonSet(int id , bool onoff)
	{
		UISprite Button = UIgrid.transform.GetChild (id).GetComponent<UISprite> ();

		if(onoff == true)
		{
			selectSign.parent = Button.transform;
			selectSign.localPosition = new Vector2(0.0f , -6.1f);
		}
		else
		{
			Button.GetComponent<Collider2D>().enabled = true;
		}
	}
	
	/// <summary>
	/// With saturation 0 every channel equals brightness, so gray comes out without any hue math.
	/// Otherwise each 60-degree sector fixes one channel at max and one at min and ramps the third
	/// between them.
	/// </summary>
	Color ToColor (HSBColor hsbColor)
	{
		float r = hsbColor.b;
		float g = hsbColor.b;
		float b = hsbColor.b;

		if (hsbColor.s != 0)
		{
			float max = hsbColor.b;
			float dif = hsbColor.b * hsbColor.s;
			float min = hsbColor.b - dif;
			
			float h = hsbColor.h * 360.0f;
			
			if (h < 60.0f)
			{
				r = max;
				g = h * dif / 60.0f + min;
				b = min;
			}
			else if (h < 120.0f)
			{
				r = -(h - 120.0f) * dif / 60.0f + min;
				g = max;
				b = min;
			}
			else if (h < 180.0f)
			{
				r = min;
				g = max;
				b = (h - 120.0f) * dif / 60.0f + min;
			}
			else if (h < 240.0f)
			{
				r = min;
				g = -(h - 240.0f) * dif / 60.0f + min;
				b = max;
			}
			else if (h < 300.0f)
			{
				r = (h - 240.0f) * dif / 60.0f + min;
				g = min;
				b = max;
			}
			else if (h <= 360.0f)
			{
				r = max;
				g = min;
				b = -(h - 360.0f) * dif / 60 + min;
			}
			else
			{
				r = 0;
				g = 0;
				b = 0;
			}
		}
		
		// Clamping keeps each channel in 0 to 1 after the float arithmetic.
		return new Color (Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), 1f);
	}

	HSBColor FromColor(Color color)
	{
		HSBColor ret = new HSBColor(0f, 0f, 0f);
		
		float r = color.r;
		float g = color.g;
		float b = color.b;
		
		float max = Mathf.Max(r, Mathf.Max(g, b));
		
		// Black returns 0,0,0 here, so max is never zero in the division by max below.
		if (max <= 0)
		{
			return ret;
		}
		
		float min = Mathf.Min(r, Mathf.Min(g, b));
		float dif = max - min;
		
		// The branch for the largest channel sets the hue sector: green is near 120, blue near 240
		// and red near 0. Example: (0, 0, 1) gives 240 degrees, stored as 0.667, with s 1 and b 1.
		if (max > min)
		{
			if (g == max)
			{
				ret.h = (b - r) / dif * 60f + 120f;
			}
			else if (b == max)
			{
				ret.h = (r - g) / dif * 60f + 240f;
			}
			else if (b > g)
			{
				ret.h = (g - b) / dif * 60f + 360f;
			}
			else
			{
				ret.h = (g - b) / dif * 60f;
			}
			
			if (ret.h < 0)
			{
				ret.h = ret.h + 360f;
			}
		}
		else
		{
			// Grays have no hue, so h is 0 and saturation comes out as 0.
			ret.h = 0;
		}
		
		ret.h *= (1.0f/360.0f);
		ret.s = (dif / max) * 1f;
		ret.b = max;
		
		return ret;
	}
		
}
