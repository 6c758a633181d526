/*
 * A laser that switches on and off every 4 seconds. While it is on, it sets to 0 the health of a
 * Player-tagged object hit by a ray along EndPoint's forward direction.
 */
using UnityEngine;

public class RaycastLazer : MonoBehaviour {

    public float maxRayDistance;
    public float ActiveTime;

    public bool Active;

    public GameObject EndPoint;
    public GameObject Lazer;

	void Update ()
    {
        if(ActiveTime > 0)
        {
            ActiveTime -= Time.deltaTime;
        }
        // The ActiveTime set in the Inspector gives the length of the first phase; every later
        // phase lasts 4 seconds.
        if (ActiveTime <= 0)
        {
            Active = !Active;
            ActiveTime = 4;
        }
        if(Active)
        {
            Lazer.SetActive(true);
        }
        if (!Active)
        {
            Lazer.SetActive(false);
        }
        Ray ray = new Ray(EndPoint.transform.position, EndPoint.transform.forward);
        RaycastHit hit;
        // Only the first collider within maxRayDistance is checked, so any object in between
        // shields the player.
        if (Physics.Raycast(ray, out hit, maxRayDistance))
        {
            if (hit.transform.gameObject.tag == "Player")
            {
                if(Active)
                {
                    hit.transform.gameObject.GetComponent<_Health>().Health = 0;
                }
            }
        }
	}
}
