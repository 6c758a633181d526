/*
 * While the player is active, keeps the camera a fixed distace behind it on z and eases its
 * rotation toward HitPoint's rotation. Once the player is deactivated, the camera looks at the
 * first object tagged Head.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
    public GameObject Player;
    public GameObject HitPoint;

    public float speedRot;
    public float distace;

    void Start ()
    {
     
    }
	
	void Update ()
    {
        if(Player.active)
        {
            transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, Player.transform.position.z - distace);
            // A factor of 1.3 * deltaTime closes only a small share of the gap each frame, so the
            // turn is smooth rather than a snap.
            transform.rotation = Quaternion.Lerp(transform.rotation, HitPoint.transform.rotation, 1.3f * Time.deltaTime);
        }
        if (!Player.active && GameObject.FindGameObjectWithTag("Head"))
        {
            HitPoint = GameObject.FindGameObjectWithTag("Head");
            transform.LookAt(HitPoint.transform.position);
        }
    }
}
