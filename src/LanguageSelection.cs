/*
 * Fills the attached popup list with the known languages, selects the current one, and writes each
 * new choice back to Localization.language.
 */
using UnityEngine;

/// <summary>
/// Language selection screen most often used with UILocalize.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// With no known languages, the popup keeps its existing items, but the change handler is
		// still registered.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
		
			mList.value = Localization.language;
		}
		
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange () { Localization.language = UIPopupList.current.value; }
}
