using UnityEngine;

public class SM_destroyThisTimed : MonoBehaviour {

	public float destroyTime = 5;
		
	// Use this for initialization
	public virtual void Start () {
		GameObject.Destroy(gameObject,destroyTime);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
