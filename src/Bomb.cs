using UnityEngine;

public class Bomb : MonoBehaviour {

    public GameObject Player;
    public GameObject Interface;
    public GameObject TextTime;

    public GameObject B1,B2,B3,
                     B4,B5,B6,
                     B7,B8,B9,B0;

    public float Distance;
    public float TimeToDead;
    public float TimeBah = 3;

    public bool IsDetonating;
    public bool Dead;

    public int Nam1, Nam2, Nam3;
    public int ConclusionTest, ConclusionPlayer;
    public int Choose;

	void Start ()    {
        Player = GameObject.FindGameObjectWithTag("Player");

        // Integer Random.Range excludes the upper bound, so Nam1 is 5..49, Nam2 is 10..49 and Nam3
        // is 5..9.
        Nam1 = Random.Range(5, 50);
        Nam2 = Random.Range(10, 50);
        Nam3 = Random.Range(5, 10);

        // Multiplication binds first: Nam1 5, Nam2 10, Nam3 5 gives 5 + 50 = 55.
        ConclusionTest = Nam1 + Nam2 * Nam3;
	}
	void Update ()
    {
        ClickNams();
        Distance = Vector3.Distance(transform.position, Player.transform.position);
        // Within 2 units the bomb starts detonating and stops the player. Nothing here ever clears
        // IsDetonating again.
        if(Distance <= 2)
        {
            IsDetonating = true;
            Player.GetComponent<_Player>().CanRun = false;
        }
        if(IsDetonating)
        {
            OnIsDetonating();
        }
        if(Dead)
        {
            OnDead();
        }
        // Once Choose reaches 2, any answer other than ConclusionTest sets Dead.
        if(Choose >= 2)
        {
            if(ConclusionPlayer != ConclusionTest)
            {
                Dead = true;
            }
        }
    }
    void OnDead()
    {

    }
    void OnIsDetonating()
    {

    }
    void ClickNams()
    {
        if(B1.GetComponent<_Button>().IsActive)
        {

        }
        if(B2.GetComponent<_Button>().IsActive)
        {

        }
        if(B3.GetComponent<_Button>().IsActive)
        {

        }
        if(B4.GetComponent<_Button>().IsActive)
        {

        }
        if(B5.GetComponent<_Button>().IsActive)
        {

        }
        if(B6.GetComponent<_Button>().IsActive)
        {

        }
        if(B7.GetComponent<_Button>().IsActive)
        {

        }
        if(B8.GetComponent<_Button>().IsActive)
        {

        }
        if(B9.GetComponent<_Button>().IsActive)
        {

        }
        if(B0.GetComponent<_Button>().IsActive)
        {

        }
    }

}
