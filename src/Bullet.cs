using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[AddComponentMenu("FPS system/Weapon System/Bullet Controller")]
public class Bullet : MonoBehaviour
{
	public  int speed = 500;
	public float life = 3;
	public  int damage = 20;
	public  int impactForce = 10;
	public  bool impactHoles = true;
	public  bool doDamage;
	public  List <GameObject> impactObjects = new List<GameObject>();
	public GameObject enemy;
	Vector3 newPos;
	Vector3 oldPos;
	bool hasHit;
	
	void Start (){
		enemy = GameObject.FindGameObjectWithTag("Enemy");
		newPos = transform.position;
		oldPos = newPos;
		velocity = speed*transform.forward;
		Destroy(gameObject,life);
	}

	Vector3 velocity;
	
	public void Update(){
		if(hasHit) return;
		
		// At speed 500 and a 0.02 s frame, this is a 10-unit jump.
		newPos = newPos+velocity* Time.deltaTime;
		
		Vector3 diff = (newPos-oldPos);
		var distance = diff.magnitude;
		if(distance > 0){
            RaycastHit hit;
            // Casting along the whole frame's path catches thin colliders that a per-frame jump
            // would skip.
            if( Physics.Raycast(oldPos, diff, out hit, distance) ){
				
				newPos = hit.point;
				// Once set, Update returns early, leaving the bullet at the hit point until it is
				// destroyed a second later.
				hasHit = true;
				
				var rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
				if(hit.rigidbody) hit.rigidbody.AddForce(transform.forward*impactForce,ForceMode.Impulse);
				
				if(impactHoles)
				for(int i=0;i<impactObjects.Count;i++){
					
					// Enemy and EnemyHead pass on every entry, so the loop stops at the first entry
					// that passes: a hit is handled once.
					if(hit.transform.tag == impactObjects[i].name || hit.transform.tag == "Enemy" || hit.transform.tag == "EnemyHead" )
					    if(hit.transform.name != "EnemyTank"){
							
						if(hit.transform.tag == "EnemyHead")
							hit.transform.SendMessageUpwards("HeadShot",true,SendMessageOptions.DontRequireReceiver);
						else
							hit.transform.SendMessageUpwards("HeadShot",false,SendMessageOptions.DontRequireReceiver);
							
						// Призыв Взрыв функция, если Модель бочка взрывного типа
						if(hit.transform.name == "Barrel"){
							// информирует «Взрыв» функция... когда? раунд ударили Barrel
							hit.transform.SendMessageUpwards("Explode",SendMessageOptions.DontRequireReceiver);
						}
							
						if(hit.transform.tag != "Enemy")
							Instantiate(impactObjects[i],hit.point,rotation);
						
						// включает анимацию смерти, когда противник уничтожается нажатием моделей
						hit.transform.SendMessageUpwards("ApplyAnimation","Dying",SendMessageOptions.DontRequireReceiver);
					
						//чтобы отключить нашу форму AI и позволяют открыта дверь
						hit.transform.SendMessageUpwards("EnemyDied",false,SendMessageOptions.DontRequireReceiver);
						break;
					}
				}
				
				if(hit.transform.tag != "Player" && doDamage ){
					hit.transform.SendMessageUpwards("Damage",damage,SendMessageOptions.DontRequireReceiver);
				}
				Destroy(gameObject,1);
            }
        }
		
		// This is read before moving, so the next ray starts where the bullet now sits.
		oldPos = transform.position;
		transform.position = newPos;
	}
}
