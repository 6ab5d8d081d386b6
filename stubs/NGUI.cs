// Stand-in for NGUI (Tasharen): the labels, slider, popup list, button, event delegates and localization the scripts use.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mSelected;
	public string value
	{
		get => mSelected;
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class EventDelegate
{
	public delegate void Callback();
	internal Callback callback;
	public EventDelegate(Callback call) { callback = call; }
	public void Execute() => callback?.Invoke();
	public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) d.Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>
	/// In this stub a click runs onClick with no enabled check, unlike NGUI's UIButton, which runs
	/// it only while the button is enabled.
	/// </summary>
	void OnClick() => EventDelegate.Execute(onClick);
}

public class UICamera : MonoBehaviour
{
	public static int currentTouchID = -1;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) => go.SetActive(state);
}

// Languages are the columns after the first in the header row of Resources "Localization".
public static class Localization
{
	public static string[] knownLanguages
	{
		get
		{
			var asset = Resources.Load("Localization") as TextAsset;
			if (asset == null) return null;
			string[] cols = asset.text.Split('\n')[0].Trim().Split(',');
			var l = new List<string>();
			for (int i = 1; i < cols.Length; i++) l.Add(cols[i].Trim());
			return l.ToArray();
		}
	}
	public static string language
	{
		get
		{
			string[] known = knownLanguages;
			return PlayerPrefs.GetString("Language", known != null && known.Length > 0 ? known[0] : "");
		}
		set => PlayerPrefs.SetString("Language", value);
	}
}
