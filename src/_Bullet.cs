/*
 * Moves a bullet forward by speed units each frame and destroys it after DeadTime seconds; it
 * deals no damage itself.
 */
using UnityEngine;

public class _Bullet : MonoBehaviour
{
    public float speed;
    public float DeadTime;

    public GameObject Target;
    public GameObject Player;

	void Update ()
    {
        DeadTime -= Time.deltaTime;
        if(DeadTime <= 0)
        {
            Destroy(this.gameObject);
        }

        transform.position += transform.forward * speed;
	}
}
