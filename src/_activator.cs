/*
 * Applies the skin and weapon indices saved under ChTake and WTake to a character. On a live
 * object Awake hands the chosen weapon's flash, bullet spawn, sound and power to _Player and adds
 * the skin's bonus to _Health; on a DeadObj corpse Start only switches the matching models on.
 * Both saved indices must be valid for every array they index.
 */
using UnityEngine;

public class _activator : MonoBehaviour {

	public int IsSkin;
	public int IsWeapon;
	public int IsPower;
	public int IsHealth;
	
	//Power Health
	public int[] SkinHealth;
	public int[] WeaponPower;
	
	//what need
	public GameObject[] Skins;
	public GameObject[] Weapons;
	public GameObject[] MuzzleFlashs;
	public GameObject[] BulletSpawns;
	public GameObject[] FireSounds;

	//setup
	public GameObject Me;

	public bool DeadObj;


	void Awake () {

		if (DeadObj == false){
			Me = transform.gameObject;
			IsSkin = PlayerPrefs.GetInt("ChTake");
			IsWeapon = PlayerPrefs.GetInt("WTake");
			IsPower = WeaponPower[IsWeapon];
			IsHealth = SkinHealth[IsSkin];
			Me.GetComponent<_Player>().MazzleFlash = MuzzleFlashs[IsWeapon];
			Me.GetComponent<_Player>().FireBulletSpawn = BulletSpawns[IsWeapon];
			Me.GetComponent<_Player>().FireSound = FireSounds[IsWeapon];
			Me.GetComponent<_Player>().MaxDamage = IsPower;
			// The bonus adds to Health's starting value, e.g. a starting 100 and a bonus of 50
			// give 150.
			Me.GetComponent<_Health>().Health +=IsHealth;
			// Only the saved index stays active.
			for (int i = 0; i < Skins.Length; i++)
			{
				if (i != IsSkin){
					Skins[i].SetActive(false);
				}
				if (i == IsSkin){
					Skins[i].SetActive(true);
				}
			}
			
			for (int i = 0; i < Weapons.Length; i++)
			{
				if (i != IsWeapon){
					Weapons[i].SetActive(false);
				}
				if (i == IsWeapon){
					Weapons[i].SetActive(true);
				}
			}
		}
	}

	void Start () {
		if (DeadObj == true){
			IsSkin = PlayerPrefs.GetInt("ChTake");
			IsWeapon = PlayerPrefs.GetInt("WTake");
			for (int i = 0; i < Skins.Length; i++)
			{
				if (i != IsSkin){
					Skins[i].SetActive(false);
				}
				if (i == IsSkin){
					Skins[i].SetActive(true);
				}
			}
			
			for (int i = 0; i < Weapons.Length; i++)
			{
				if (i != IsWeapon){
					Weapons[i].SetActive(false);
				}
				if (i == IsWeapon){
					Weapons[i].SetActive(true);
				}
			}
		}
	}
}
