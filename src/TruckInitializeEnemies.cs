using UnityEngine;

public class TruckInitializeEnemies : MonoBehaviour {

	public GameObject[] enemies;
	
	// Use this for initialization
	public virtual void Start () {
		foreach(var go in enemies)
		{
			go.SetActive(true);	
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
