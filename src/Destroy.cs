/*
 * Destroys its object after TimeDestroy seconds. If IsDeadBody is set, it first gives the
 * Rigidbody one forward impulse of 4.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float TimeDestroy = 3f;

    public bool IsDeadBody;
	void Start ()
    {
	
	}
	void Update ()
    {
        TimeDestroy -= Time.deltaTime;

        if(TimeDestroy <= 0)
        {
            Destroy(transform.gameObject);
        }
        if(IsDeadBody)
        {
            transform.GetComponent<Rigidbody>().AddForce(transform.forward * 4, ForceMode.Impulse);
            IsDeadBody = false;
        }
	}
}
