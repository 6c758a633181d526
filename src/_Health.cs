/*
 * Checks each frame whether Health has reached zero and, for each role flag that is set, spawns
 * that role's death prefab at the object's position and rotation. A Player is deactivated instead
 * of destroyed and sets Show on the camera's AdGame, while an Enemy also clears the player's
 * current look target so _Player picks another.
 */
using UnityEngine;

public class _Health : MonoBehaviour {
	
	public int Health = 100;
	
	public bool Player;
	public bool Bot;
	public bool Enemy;
	public bool Tank;
	
	public GameObject PlayerDead;
	public GameObject BotDead;
	public GameObject EnemyDead;
	public GameObject TankDead;
	
	public GameObject soundDead;
	
	GameObject PlayerObj;

	GameObject MainCamera;
	
	void Start () {
		PlayerObj = GameObject.FindGameObjectWithTag("Player");
		MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	void Update () {
		if (Health <= 0){
			
			if (Player){
				Health = 0;
				MainCamera.GetComponent<AdGame>().Show = true;
				// Deactivating stops this Update, so the player's death prefabs spawn once.
				transform.gameObject.SetActive(false);
				Instantiate(PlayerDead, transform.position, transform.rotation);
				Instantiate(soundDead, transform.position, transform.rotation);
			}
			
			if (Bot){
				Instantiate(BotDead, transform.position, transform.rotation);
				Destroy(transform.gameObject);
			}
			if (Enemy){
				Instantiate(EnemyDead, transform.position, transform.rotation);
				PlayerObj.GetComponent<_Player>().IsNowLookTarget = null;
				Destroy(transform.gameObject);
			}
			if (Tank){
				Instantiate(TankDead, transform.position, transform.rotation);
				Destroy(transform.gameObject);
			}
		}
	}
}
