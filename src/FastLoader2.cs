/*
 * Same one-time replacement as the first loader but drawn from mainLoader.prefabs2: after
 * MainLoader is done, every descendant named like a prefabs2 entry is swapped for a fresh instance
 * carrying over its pose, parent, scale and name.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;

public class FastLoader2 : MonoBehaviour 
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
		// Captured before any replacement; children destroyed with a swapped parent become null
		// and are passed over.
		Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
		
	    foreach (Transform child in allChildren)
	    {
	        if(child != null)
	        {
				if(IsAPrefab(child.gameObject.name))
				{
					// Instances created here are absent from allChildren, so they are never
					// processed again.
					GameObject tempObj = (GameObject)Instantiate(mainLoader.prefabs2[GetIndexByName(child.gameObject.name)], child.position, child.rotation);	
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
		// Returns true on the first prefabs2 entry with this exact name.
		for(int i=0; i<mainLoader.prefabs2.Count && !res; i++)
		{
			if(mainLoader.prefabs2[i].name == n)
				res = true;
		}
		return res;
	}
	
	int GetIndexByName(string n)
	{
		int res = 0;
		// Keeps overwriting res, so the highest matching index is returned when names repeat.
		for(int i=0; i<mainLoader.prefabs2.Count; i++)
		{
			if(mainLoader.prefabs2[i].name == n)
				res = i;
		}
		return res;
	}
}
