/*
 * Runs a shooter bot. It walks through RunTargets in order, stops at a StopPoint-tagged waypoint,
 * then turns to a target and fires in bursts, crouching between them. Allies (IsEnemy false) copy
 * damage and health from the Player and target a random LookForTagBot object. Enemies switch
 * between a random Bot-tagged object and the Player, on a 2 to 5 second rhythm set by
 * ChoiseEnemyStatus. Each shot spawns bullet, flash and sound objects, and it damages the target's
 * _Health directly only when a random aim offset is near zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _Bot : MonoBehaviour
{
    public GameObject HitPoint;
    public GameObject Player;

    public string LookForTagBot;
    public string LookForTagPlayer = "Player";

    public Animator anim;

    /// <summary>
    /// Waypoints walked in order; NamRunTarget indexes the current one and never goes past the last
    /// index.
    /// </summary>
    public GameObject[] RunTargets;
    public GameObject[] Enemyes;
    public GameObject[] SoundsFoot;

    public GameObject IsNowRunTarget, IsNowLookTarget;

    public GameObject FireBulletSpawn;
    public GameObject FireBullet;
    public GameObject MazzleFlash;
    public GameObject HitFlash;
    public GameObject FireSound;

    public int NamRunTarget;
    /// <summary>
    /// Each damaging shot removes a random integer from MaxDamage - MaxDamage / 2 up to MaxDamage -
    /// 1; for example, MaxDamage 20 removes 10 to 19.
    /// </summary>
    public int MaxDamage;

    public float DistToRunTarget;
    public float FireTime;
    public float CanFireTime;
    public float SpeedRun;
    /// <summary>
    /// Re-rolled every frame in [-2, 2]. It offsets the aim point on all three axes, and only when
    /// it lies within ±0.5 can a shot deal damage, so about a quarter of shots do.
    /// </summary>
    public float MaxHitRange;
    public float FootFoundTime;
    private float TimeForFootSound;

    public bool CanRun;
    public bool CanFire;
    public bool IsFire;
    public bool IsSit;
    public bool IsEnemy;
    public bool ChoisEnemy;
    public bool CanDamage;

    public Vector3 SpawnPointRotTo;

    void Start ()
    {
        anim = transform.GetComponent<Animator>();
        FindEnemy();
        Player = GameObject.FindGameObjectWithTag("Player");
        if(!IsEnemy)
        {
            MaxDamage = Player.GetComponent<_Player>().MaxDamage;
            transform.GetComponent<_Health>().Health = Player.GetComponent<_Health>().Health;
        }
        MazzleFlash.SetActive(false);
        StartCoroutine(ChoiseEnemyStatus());
    }

	void Update ()
    {
        // When the game is frozen, speed is set to 0. Movement adds SpeedRun per frame without
        // deltaTime, so timeScale alone would not stop it.
        if(Time.timeScale == 0)
        {
            SpeedRun = 0;
        }
        else
        {
            SpeedRun = 0.3f;
        }

        MaxHitRange = Random.Range(-2f, 2f);
        if (MaxHitRange < 0.5f && MaxHitRange > -0.5f)
        {
            CanDamage = true;
        }
        else
        {
            CanDamage = false;
        }
        if(TimeForFootSound > 0)
        {
            TimeForFootSound -= Time.deltaTime;
        }

        if(FireTime > 0)
        {
            FireTime -= Time.deltaTime;
        }

        if(CanFireTime > 0)
        {
            CanFireTime -= Time.deltaTime;
        }
        // Every 1 to 3 whole seconds CanFire flips, which alternates bursts and pauses. An enemy
        // also flips IsSit and picks a target again.
        if(CanFireTime <= 0)
        {
            if(IsEnemy)
            {
                IsSit = !IsSit;
                FindEnemy();
            }
            CanFire = !CanFire;
            CanFireTime = Random.Range(1, 4);
        }
        // Idle poses are set only when the bot is neither firing nor running.
        if(!IsSit && !anim.GetBool("Fire") & !anim.GetBool("Run"))
        {
            anim.SetBool("Stand Idle", true);
            anim.SetBool("Sit Idle", false);
        }
        if(IsSit && !anim.GetBool("Fire") & !anim.GetBool("Run"))
        {
            anim.SetBool("Sit Idle", true);
            anim.SetBool("Stand Idle", false);
        }
        // A destroyed target compares equal to null in Unity, so a new target is chosen.
        if(IsNowLookTarget == null)
        {
            FindEnemy();
        }

        // The waypoint is re-read each frame, so advancing NamRunTarget turns the walk toward the
        // next point at once.
        IsNowRunTarget = RunTargets[NamRunTarget];
        DistToRunTarget = Vector3.Distance(transform.position, IsNowRunTarget.transform.position);

        if(CanRun)
        {
            if (!IsEnemy)
            {
                if (TimeForFootSound <= 0)
                {
                    // Integer Random.Range(0, 2) picks index 0 or 1, so only the first two
                    // SoundsFoot entries play, one every FootFoundTime seconds.
                    Instantiate(SoundsFoot[Random.Range(0, 2)], transform.position, transform.rotation);
                    TimeForFootSound = FootFoundTime;
                }
            }
            Vector3 direction = IsNowRunTarget.transform.position - transform.position;
            Quaternion rotation = Quaternion.LookRotation(direction);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 10 * Time.deltaTime);
            transform.position += transform.forward * SpeedRun;
            IsSit = false;
            anim.SetBool("Sit Idle", false);
            anim.SetBool("Run", true);
            if (!IsSit)
            {
                anim.SetBool("Stand Idle", false);
            }
            if (IsSit)
            {
                anim.SetBool("Sit Idle", false);
            }
            // Within 0.5 units of a waypoint the bot moves on to the next one and stays on the
            // last. The StopPoint tag is checked on the waypoint just reached, which was read
            // before the index advanced.
            if (DistToRunTarget <= 0.5f && NamRunTarget < RunTargets.Length - 1)
            {
                NamRunTarget++;
            }
            if(DistToRunTarget <= 0.5f && IsNowRunTarget.tag == "StopPoint")
            {
                CanRun = false;
            }
        }
        // Once stopped, the bot turns toward its target more slowly than while running (factor 2
        // against 10) and fights.
        if(!CanRun)
        {
            if(IsNowLookTarget != null)
            {
                Vector3 direction = IsNowLookTarget.transform.position - transform.position;
                Quaternion rotation = Quaternion.LookRotation(direction);
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 2 * Time.deltaTime);
            }
            if (IsNowLookTarget != null && IsNowLookTarget.GetComponent<_Bot>() != null)
            {
                SpawnPointRotTo = IsNowLookTarget.GetComponent<_Bot>().HitPoint.transform.position;
                // The aim point is the target's HitPoint shifted by MaxHitRange on x, y and z; an
                // offset of 1.5 moves it 1.5 units on each axis.
                FireBulletSpawn.transform.LookAt(new Vector3(SpawnPointRotTo.x + MaxHitRange, SpawnPointRotTo.y + MaxHitRange, SpawnPointRotTo.z + MaxHitRange));
            }
            // Between bursts the bot crouches.
            if (CanFire == false)
            {
                IsSit = true;
                anim.SetBool("Sit Idle", true);
                anim.SetBool("Stand Idle", false);
            }
            if (IsNowLookTarget != null & CanFire)
            {
                if(IsNowLookTarget.GetComponent<_Bot>() != null)
                {
                    // A crouching target is shot only while it is firing itself; a standing target
                    // is always shot.
                    if ((IsNowLookTarget.GetComponent<_Bot>().IsSit && IsNowLookTarget.GetComponent<_Bot>().IsFire) || !IsNowLookTarget.GetComponent<_Bot>().IsSit)
                    {
                        if (FireTime <= 0)
                        {
                            IsFire = true;
                            anim.SetBool("Fire", true);
                            if (!IsSit)
                            {
                                anim.SetBool("Stand Idle", false);
                            }
                            if (IsSit)
                            {
                                anim.SetBool("Sit Idle", false);
                            }
                            MazzleFlash.SetActive(true);
                            Instantiate(FireBullet, FireBulletSpawn.transform.position, FireBulletSpawn.transform.rotation);
                            Instantiate(FireSound, transform.position, transform.rotation);
                            if(IsNowLookTarget != null && CanDamage)
                            {
                                IsNowLookTarget.GetComponent<_Health>().Health -= Random.Range(MaxDamage - MaxDamage / 2, MaxDamage);
                                Instantiate(HitFlash, IsNowLookTarget.GetComponent<_Bot>().HitPoint.transform.position, Quaternion.identity);
                            }
                            // The next shot comes after 0.05 to 0.3 seconds, counted down in
                            // FireTime.
                            FireTime = Random.Range(0.05f, 0.3f);
                        }
                    }
                    else
                    {
                        anim.SetBool("Fire", false);
                        MazzleFlash.SetActive(false);
                        IsFire = false;
                    }
                }
                // Same firing logic as above, for a target that carries _Player instead of _Bot.
                if (IsNowLookTarget.GetComponent<_Player>() != null)
                {
                    if ((IsNowLookTarget.GetComponent<_Player>().IsSit && IsNowLookTarget.GetComponent<_Player>().IsFire) || !IsNowLookTarget.GetComponent<_Player>().IsSit)
                    {
                        if (FireTime <= 0)
                        {
                            IsFire = true;
                            anim.SetBool("Fire", true);
                            if (!IsSit)
                            {
                                anim.SetBool("Stand Idle", false);
                            }
                            if (IsSit)
                            {
                                anim.SetBool("Sit Idle", false);
                            }
                            MazzleFlash.SetActive(true);
                            Instantiate(FireBullet, FireBulletSpawn.transform.position, FireBulletSpawn.transform.rotation);
                            Instantiate(FireSound, transform.position, transform.rotation);
                            if(IsNowLookTarget != null && CanDamage)
                            {
                                IsNowLookTarget.GetComponent<_Health>().Health -= Random.Range(MaxDamage - MaxDamage / 2, MaxDamage);
                                Instantiate(HitFlash, IsNowLookTarget.GetComponent<_Player>().HitPoint.transform.position, Quaternion.identity);
                            }
                            FireTime = Random.Range(0.05f, 0.3f);
                        }
                    }
                    else
                    {
                        anim.SetBool("Fire", false);
                        MazzleFlash.SetActive(false);
                        IsFire = false;
                    }
                }
                // The second LookAt replaces the first, so the scattered aim point is the one
                // used.
                if(IsNowLookTarget != null && IsNowLookTarget.GetComponent<_Player>() != null)
                {
                    FireBulletSpawn.transform.LookAt(IsNowLookTarget.GetComponent<_Player>().HitPoint.transform.position);

                    SpawnPointRotTo = IsNowLookTarget.GetComponent<_Player>().HitPoint.transform.position;
                    FireBulletSpawn.transform.LookAt(new Vector3(SpawnPointRotTo.x + MaxHitRange, SpawnPointRotTo.y + MaxHitRange, SpawnPointRotTo.z + MaxHitRange));
                }
            }
            else
            {
                anim.SetBool("Fire", false);
                MazzleFlash.SetActive(false);
                IsFire = false;
            }
            anim.SetBool("Run", false);
        }
        else
        {
            // A running bot never fires.
            anim.SetBool("Fire", false);
            MazzleFlash.SetActive(false);
            IsFire = false;
        }
    }
    /// <summary>
    /// Allies pick a random object tagged LookForTagBot and keep their old target when none exists.
    /// Enemies pick a random Bot-tagged object while ChoisEnemy is on. When it is off or no Bot
    /// exists, ChoisEnemy is cleared and they target the Player.
    /// </summary>
    void FindEnemy()
    {
        if (IsEnemy == false)
        {
            if (GameObject.FindGameObjectWithTag(LookForTagBot))
            {
                Enemyes = GameObject.FindGameObjectsWithTag(LookForTagBot);
                // Integer Random.Range picks an index from 0 to Length - 1.
                IsNowLookTarget = Enemyes[Random.Range(0, Enemyes.Length)];
            }
        }
        if (IsEnemy == true)
        {
            if(ChoisEnemy && GameObject.FindGameObjectWithTag("Bot"))
            {
                Enemyes = GameObject.FindGameObjectsWithTag("Bot");
                IsNowLookTarget = Enemyes[Random.Range(0, Enemyes.Length)];
            }
            else
            {
                ChoisEnemy = false;
            }
            if(!ChoisEnemy)
            {
                IsNowLookTarget = GameObject.FindGameObjectWithTag("Player");
            }
        }
    }
    /// <summary>
    /// Flips ChoisEnemy at start and then every 2 to 5 whole seconds; FindEnemy reads it at the
    /// next retarget.
    /// </summary>
    IEnumerator ChoiseEnemyStatus()
    {
        while(true)
        {
            ChoisEnemy = !ChoisEnemy;
            yield return new WaitForSeconds(Random.Range(2, 6));
        }
    }
}
