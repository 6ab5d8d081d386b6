/*
 * Once MainLoader reports done, replaces each descendant whose name matches an entry in
 * mainLoader.prefabs with a new instance of that prefab. The instance keeps the placeholder's
 * position, rotation, parent, local scale and name. doneOnce limits this to a single pass, which
 * runs within one frame.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;

public class FastLoader : MonoBehaviour 
{
	public MainLoader mainLoader;
	private bool doneOnce;
	
	void Awake()
	{
		mainLoader = GameObject.Find("MainLoader").GetComponent<MainLoader>();	
	}
		
	void LateUpdate()
	{
		if(!doneOnce)
		{
			if(mainLoader.done)
			{
				doneOnce = true;
				StartCoroutine(Load());	
			}
		}
	}
		
	IEnumerator Load()
	{
		// The snapshot includes this object and all nested children; entries destroyed along with
		// a replaced parent then compare equal to null and are skipped.
		Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
		
	    foreach (Transform child in allChildren)
	    {
	        if(child != null)
	        {
				if(IsAPrefab(child.gameObject.name))
				{
					// New instances are not in the snapshot, so their own children are not
					// replaced.
					GameObject tempObj = (GameObject)Instantiate(mainLoader.prefabs[GetIndexByName(child.gameObject.name)], child.position, child.rotation);	
					tempObj.transform.parent = child.parent;
					tempObj.transform.localScale = child.localScale;
					tempObj.name = child.gameObject.name;
					DestroyImmediate(child.gameObject);
				}
			}
		}
		yield return null;
	}
	
	Transform[] GetAllChildren(Transform t)
	{
		Transform[] allChildren = new Transform[t.childCount];
		
		int i = 0;
		foreach (Transform child in t)
		{
			allChildren[i++] = child;
		}
		return allChildren;
	}
	
	bool IsAPrefab(string n)
	{
		bool res = false;
		// Stops at the first name match.
		for(int i=0; i<mainLoader.prefabs.Count && !res; i++)
		{
			if(mainLoader.prefabs[i].name == n)
				res = true;
		}
		return res;
	}
	
	int GetIndexByName(string n)
	{
		int res = 0;
		// Scans the whole list, so with duplicate names the last match wins; 0 on no match never
		// arises because Load checks IsAPrefab first.
		for(int i=0; i<mainLoader.prefabs.Count; i++)
		{
			if(mainLoader.prefabs[i].name == n)
				res = i;
		}
		return res;
	}
}
