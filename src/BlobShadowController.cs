using UnityEngine;

public class BlobShadowController : MonoBehaviour {

    Transform mTranform;
    
	// Use this for initialization
	void Start () {
        mTranform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        // Keeps a fixed world height above the parent, facing straight down with its top along the
        // parent's forward.
        mTranform.position = mTranform.parent.position + Vector3.up * 8.246965f;
        mTranform.rotation = Quaternion.LookRotation(-Vector3.up, mTranform.parent.forward);
	}
}
