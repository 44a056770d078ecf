/*
 * Holds a wave intro. Start disables direct children tagged Enemy. Proceed hides the other
 * children, sends SetObjects(true) to this object and its ancestors, and then activates the
 * enemies.
 */
using UnityEngine;

public class WaveIntro : MonoBehaviour {

	public virtual void Start () {
		setEnemies(false);
	}
	
	public virtual void setEnemies (bool val) {
		// Iterates only direct children, not deeper descendants.
		foreach( Transform child in transform)
		{
				if(child.gameObject.tag == "Enemy")
				{
					child.gameObject.SetActive(val);
				}
		}
	}

	public virtual void setAllOtherFalse () {
		foreach( Transform child in transform)
		{
				if(child.gameObject.tag != "Enemy")
				{
					child.gameObject.SetActive(false);
				}
		}
	}

		
	public virtual void Proceed () {
		setAllOtherFalse();
		transform.SendMessageUpwards("SetObjects",true,SendMessageOptions.DontRequireReceiver);
		setEnemies(true);
 	}

	// Update is called once per frame
	public virtual void Update () {
	
	}
}
