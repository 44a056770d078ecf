/*
 * Flies an enemy projectile at constant speed along its facing and damages the Player-tagged
 * object it collides with; any collision destroys it, and it self-destructs after ten seconds.
 */
using UnityEngine;

[System.Serializable]
public class EnemyBullet : MonoBehaviour
{	
    public Vector3 velocity;
    public float step = 10f; // Velocidade de movimento
	public int Damage = 10;
    private Transform player;
	private bool stopBullet;
	
    public void Start()
    {
        // This needs a Player-tagged object at spawn; otherwise the lookup is null and this throws.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Shifts the spawn point one frame's step toward the player without rotating it, so flight
        // still follows the spawn facing.
        transform.position = Vector3.MoveTowards(transform.position, player.position, step * Time.deltaTime);
        Destroy(gameObject,10);
    }
	
	public void Update(){
		
		// Reassigned every frame, so the rigidbody holds speed step along forward.
		if(!stopBullet)
    		gameObject.rigidbody.velocity = transform.forward*step;
    }
	
	public void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "Player"){
			other.gameObject.GetComponent<PlayerHealth>().SendMessage("Damage",Damage,SendMessageOptions.DontRequireReceiver);
			DestroyBullet();
		}
		else
		{	
			stopBullet = true;
			Destroy(gameObject);
		}
	}
	
	public void DestroyBullet(){
		Destroy(gameObject);
	}
}
