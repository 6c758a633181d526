/*
 * Spikes that toggle every 4 seconds, shown through ThornsObj. While they are up, they set the
 * player's health to 0 when the player is within 1 unit.
 */
using UnityEngine;

public class Thorns : MonoBehaviour {

    public GameObject Player;
    public GameObject ThornsObj;
    public float Distance;
    public float TimeAct;
    public bool active;
	void Start ()
    {
       Player = GameObject.FindGameObjectWithTag("Player");
    }

	void Update ()
    {
        if(TimeAct > 0)
        {
            TimeAct -= Time.deltaTime;
        }
        if(TimeAct <= 0)
        {
            active = !active;
            TimeAct = 4;
        }
        Distance = Vector3.Distance(transform.position, Player.transform.position);
        if(Distance < 1 && active)
        {
            // Subtracting Health from itself leaves 0 whatever its value was.
            Player.GetComponent<_Health>().Health -= Player.GetComponent<_Health>().Health;
        }
        if(active)
        {
            ThornsObj.SetActive(true);
        }
        if(!active)
        {
            ThornsObj.SetActive(false);
        }
	}
}
