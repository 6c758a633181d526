/*
 * Moves the player along a chain of waypoints and, when halted, turns toward an Enemy-tagged
 * object and shoots it, reading on-screen buttons through their _Button.IsActive flags. Update
 * runs in a fixed order: button input, a new random aim offset, regeneration, timer countdowns,
 * idle animation, then the running branch and the stopped branch, so stopping while running lets
 * the stopped branch act in the same frame. Targets are expected to carry _Bot and _Health, and a
 * coroutine refreshes the Bots and Enemyes arrays once a second.
 */
using UnityEngine;
using System.Collections;

public class _Player : MonoBehaviour {

	public Animator anim;
	public int NamRunTarget;
	public int NamLookTarget;
	public GameObject[] RunTargets;
	public GameObject[] Enemyes;
	public GameObject[] Bots;
	public GameObject[] SoundsFoot;
	public GameObject IsNowRunTarget;
	public GameObject IsNowLookTarget;
	public int MaxDamage;
	public GameObject FireBulletSpawn;
	public GameObject FireBullet;
	public GameObject MazzleFlash;
	public GameObject HitFlash;
	public GameObject HitPoint;
	public GameObject FireSound;
	public GameObject PlayerCamera;
	public float DistToRunTarget;
	public float FireTime;
	public float SpeedRun;
	public float ReloadTime;
	public float MaxHitRange;
	public float FootFoundTime;
	public float HealthTime;
	
	public bool CanRun;
	public bool IsFire;
	public bool IsSit;
	
	public Vector3 SpawnPointRotTo;
	
	public GameObject FireButton;
	public GameObject MoveButton;
	public GameObject ChoiseEnemy;
	public GameObject DontMoveButton;
	public GameObject SitButton;

	/// <summary>
	/// Seconds until the next footstep sound may play; refilled from FootFoundTime.
	/// </summary>
	private float TimeForFootSound;

	// Use this for initialization
	void Start () {
		anim = transform.GetComponent<Animator>();
		MazzleFlash.SetActive(false);
		StartCoroutine(FindEnemies());
	}

	// Update is called once per frame
	void Update ()
	{
		InputButtons ();
		// A new value between -2 and 2 each frame is the aim offset in LookAtEnemy and the hit
		// roll below, where only values inside -0.5 to 0.5 deal damage, about a quarter of shots.
		MaxHitRange = Random.Range (-2f,2f);
		// Once HealthTime has counted down and health is under 100, one point is added and the
		// timer set to 1, giving about one point a second.
		if (HealthTime <= 0){
		if (transform.GetComponent<_Health>().Health <100){
			transform.GetComponent<_Health>().Health ++;
			HealthTime = 1;
		}
		}
		
		// SpeedRun is a distance per frame, not scaled by deltaTime, so it is zeroed while time is
		// stopped.
		if (Time.timeScale ==0){
			SpeedRun = 0;
		}else{
			SpeedRun = 0.3f;
		}
		
		if (HealthTime >0){
			HealthTime -= Time.deltaTime;
		}
		
		if (FireTime >0){
			FireTime -= Time.deltaTime;
		}
			
		if (ReloadTime >0){
			ReloadTime -= Time.deltaTime;
		}

		if (TimeForFootSound >0){
			TimeForFootSound -= Time.deltaTime;
		}
		
		if (!IsSit && !anim.GetBool("Fire") & !anim.GetBool("Run") & !anim.GetBool("Reload")) {
			anim.SetBool("Stand Idle", true);
			anim.SetBool("Sit Idle", false);
		}else if (IsSit && !anim.GetBool("Fire") & !anim.GetBool("Run") & !anim.GetBool("Reload")) {
			anim.SetBool("Sit Idle", true);
			anim.SetBool("Stand Idle", false);
		}
	
		IsNowRunTarget = RunTargets [NamRunTarget];
		DistToRunTarget = Vector3.Distance(transform.position, IsNowRunTarget.transform.position);
			
		if (IsNowLookTarget == null){
			FindEnemy();
		}
		
		if(CanRun){
			if (TimeForFootSound <=0){
				// The integer Random.Range excludes its upper bound, so only SoundsFoot 0 or 1 is
				// picked.
				Instantiate(SoundsFoot[Random.Range(0,2)], transform.position, transform.rotation);
				TimeForFootSound = FootFoundTime;
			}
			
			// The fire button is not cleared here, so once CanRun turns false the stopped branch
			// further down sees the same press in this frame.
			if (FireButton.GetComponent<_Button>().IsActive){
				CanRun = false;
				for (int i = 0; i <Bots.Length; i++){
					if (Bots[i]!= null){
						Bots[i].GetComponent<_Bot>().CanRun = !Bots[i].GetComponent<_Bot>().CanRun;
					}
				}
			}
					
			DontMoveButton.GetComponent<SpriteRenderer>().enabled = true;
			MoveButton.GetComponent<SpriteRenderer>().enabled = false;
			IsSit = false;
			anim.SetBool("Sit Idle", false);
			Vector3 direction = IsNowRunTarget.transform.position - transform.position;
			Quaternion rotation = Quaternion.LookRotation(direction);
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 10 * Time.deltaTime);
			transform.position += transform.forward*SpeedRun;
			anim.SetBool("Run", true);

			if (!IsSit) {
				anim.SetBool("Stand Idle", false);
			}
			if (IsSit){
				anim.SetBool("Sit Idle", false);
			}

			// IsNowRunTarget was taken before the increment, so the tag checks below test the
			// waypoint just reached, within 0.5 units.
			if (DistToRunTarget <= 0.5f && NamRunTarget < RunTargets.Length-1){
				NamRunTarget ++;
			}
			if (DistToRunTarget <= 0.5f && IsNowRunTarget.tag == "StopPoint"){
				CanRun = false;
			}
			if (DistToRunTarget <= 0.5f && IsNowRunTarget.tag == "EndPoint"){
				CanRun = false;
				PlayerCamera.GetComponent<GameManager>().PlayerWin = true;
			}
		}
				
		
		if (!CanRun)
		{
			DontMoveButton.GetComponent<SpriteRenderer>().enabled = false;
			MoveButton.GetComponent<SpriteRenderer>().enabled = true;
			IsSit = true;

			if (IsNowLookTarget != null){
				LookAtEnemy ();
			}else{
				FindEnemy();
			}

			if (FireButton.GetComponent<_Button>().IsActive && IsNowLookTarget != null){
				// && binds tighter than ||, so the target can be shot while standing, or while
				// crouched only if it is firing itself.
				if (IsNowLookTarget.GetComponent<_Bot>().IsSit && IsNowLookTarget.GetComponent<_Bot>().IsFire || !IsNowLookTarget.GetComponent<_Bot>().IsSit)
				{
				if (FireTime <=0)
				{
					IsFire = true;
					anim.SetBool("Fire", true);

					if (!IsSit){
						anim.SetBool("Stand Idle", false);
					}
					if (IsSit){
						anim.SetBool("Sit Idle", false);
					}

					MazzleFlash.SetActive(true);
					Instantiate(FireBullet, FireBulletSpawn.transform.position, FireBulletSpawn.transform.rotation);
					Instantiate(HitFlash, IsNowLookTarget.GetComponent<_Bot>().HitPoint.transform.position, Quaternion.identity);
					Instantiate(FireSound, transform.position, transform.rotation);
					
					if (IsNowLookTarget != null){
						if (MaxHitRange >-0.5f && MaxHitRange < 0.5f){
							// With MaxDamage 20 this rolls Random.Range(10, 40), integer division
							// giving 20 - 10, so 10 to 39 damage.
							IsNowLookTarget.GetComponent<_Health>().Health -= Random.Range(MaxDamage-MaxDamage/2,MaxDamage*2);
						}
						if (IsNowLookTarget.GetComponent<_Health>().Health <=0){
							FindEnemy();
						}
					}
					
					FireTime = 0.1f;
				}
				}else{
					anim.SetBool("Fire", false);
					MazzleFlash.SetActive(false);
					IsFire = false;
				}
			}else{
				anim.SetBool("Fire", false);
				MazzleFlash.SetActive(false);
				IsFire = false;
			}
			anim.SetBool("Run", false);
		}
	}

	void LookAtEnemy (){
		Vector3 direction = IsNowLookTarget.transform.position - transform.position;
		Quaternion rotation = Quaternion.LookRotation(direction);
		transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 2 * Time.deltaTime);
		SpawnPointRotTo = IsNowLookTarget.GetComponent<_Bot>().HitPoint.transform.position;
		// Offsetting every axis of the hit point by MaxHitRange turns the bullet spawn up to 2
		// units off the target.
		FireBulletSpawn.transform.LookAt (new Vector3 (SpawnPointRotTo.x+MaxHitRange,SpawnPointRotTo.y+MaxHitRange,SpawnPointRotTo.z+MaxHitRange));
		
		
		// The target is re-picked each call from a fresh list: a NamLookTarget of 0 or 1 selects
		// the first enemy, while a larger value keeps the choice made in InputButtons.
		if(GameObject.FindGameObjectWithTag("Enemy")){	
			Enemyes = GameObject.FindGameObjectsWithTag("Enemy");
			if (NamLookTarget >0){
				Enemyes = GameObject.FindGameObjectsWithTag("Enemy");
				if (NamLookTarget == 1){
					IsNowLookTarget = Enemyes[0];		
				}
			}
			if (NamLookTarget ==0){
				IsNowLookTarget = Enemyes[NamLookTarget];
			}
		}
			
	}

	void FindEnemy (){
		// Only acts with no current target; the GameObject test is true when any Enemy-tagged
		// object exists, and the first one found is taken.
		if (IsNowLookTarget == null){
			if(GameObject.FindGameObjectWithTag("Enemy")){	
				Enemyes = GameObject.FindGameObjectsWithTag("Enemy");
				IsNowLookTarget =Enemyes[0];
				
			}
			if (IsNowLookTarget !=null){
				FireBulletSpawn.transform.LookAt (IsNowLookTarget.GetComponent<_Bot>().HitPoint.transform.position);
			}
		}
	}

	void InputButtons (){

		// Each button's IsActive flag is reset after handling so a press acts once; sitting can
		// only be toggled while stopped.
		if (SitButton.GetComponent<_Button>().IsActive){
			if (!CanRun){
				IsSit = !IsSit;
			}
			SitButton.GetComponent<_Button>().IsActive = false;
		}


		if (MoveButton.GetComponent<_Button>().IsActive){
			CanRun = !CanRun;
			for (int i = 0; i <Bots.Length; i++){
				if (Bots[i]!= null){
					Bots[i].GetComponent<_Bot>().CanRun = !Bots[i].GetComponent<_Bot>().CanRun;
				}
			}
			MoveButton.GetComponent<_Button>().IsActive = false;
		}

		if (ChoiseEnemy.GetComponent<_Button>().IsActive){
			// NamLookTarget cycles from 1 to Length and wraps to 0; with three enemies it steps 1,
			// 2, 3, 0, selecting Enemyes[0], [1], [2], then [0] again.
			if (Enemyes.Length > 0){
				NamLookTarget ++;
				if (NamLookTarget > Enemyes.Length){
					NamLookTarget =0;
				}
				if (NamLookTarget >0){
					IsNowLookTarget =Enemyes[NamLookTarget-1];
				}
				if (NamLookTarget ==0){
					IsNowLookTarget =Enemyes[0];
				}
			}
			ChoiseEnemy.GetComponent<_Button>().IsActive = false;
		}
	}

	IEnumerator FindEnemies ()
	{
		for(;;)
		{
			Bots = GameObject.FindGameObjectsWithTag("Bot");
			Enemyes = GameObject.FindGameObjectsWithTag("Enemy");
			yield return new WaitForSeconds(1);
		}
	}
}
