/*
 * Button whose mouse release, when btn_type is btn_proceed, sends Proceed to this object and its
 * ancestors, as WaveIntro handles. Its other mouse handlers do nothing.
 */
using UnityEngine;

public class btnProceedToWave : MonoBehaviour {

	public string btn_type;
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void OnMouseEnter () {

	}
	
	

	
	public virtual void OnMouseExit () {

	}
	
	

	
	public virtual void OnMouseDown () {

	}
	
	
	
	public virtual void OnMouseUp () {
		action_perform_on_btns();
	}

	
	public virtual void action_perform_on_btns () {
		if(btn_type=="btn_proceed")
		  transform.SendMessageUpwards("Proceed",SendMessageOptions.DontRequireReceiver);
	}
}
