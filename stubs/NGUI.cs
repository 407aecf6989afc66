// Stand-in for the NGUI UI plug-in: widgets, labels, sprites, slider, grid, tweens and button scripts (state only, no drawing).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName) && enabled && gameObject.activeInHierarchy)
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;

	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? n % maxPerLine : n, y = maxPerLine > 0 ? n / maxPerLine : 0;
			t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
			n++;
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration;
	float elapsed;

	protected static T Prepare<T>(GameObject go) where T : UITweener
	{
		T t = go.GetComponent<T>();
		return t != null ? t : go.AddComponent<T>();
	}

	protected void Play(float time)
	{
		duration = time;
		elapsed = 0f;
		if (time <= 0f) { Sample(1f); enabled = false; }
		else enabled = true;
	}

	protected abstract void Sample(float f);

	/// <summary>
	/// Advances by Time.deltaTime, so tweens freeze while Time.timeScale is 0; NGUI tweens ignore
	/// the time scale by default.
	/// </summary>
	void Update()
	{
		elapsed += Time.deltaTime;
		float f = Mathf.Clamp01(elapsed / duration);
		Sample(f);
		if (f >= 1f) enabled = false;
	}
}

public class TweenAlpha : UITweener
{
	public float from, to;
	float own = 1f;

	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : own; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else own = value; }
	}

	protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Prepare<TweenAlpha>(go);
		t.from = t.value;
		t.to = alpha;
		t.Play(duration);
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Prepare<TweenScale>(go);
		t.from = go.transform.localScale;
		t.to = scale;
		t.Play(duration);
		return t;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (target != null) target.SetActive(state);
	}
}
