/*
 * A math-quiz bomb. When the tagged Player comes within 2 units, it stops the player's running,
 * shows a random sum Nam1 + Nam2 * Nam3 on Interface and counts TimeToDead down on TextTime.
 * ClickNams polls the keypad buttons B0 to B9 each frame and builds the player's answer digit by
 * digit. Once as many digits as the answer has are entered, a right answer hides the interface and
 * destroys the bomb. A wrong answer, or the timer reaching 0, sets Dead, and TimeBah seconds later
 * the player's health is set to 0.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

    public GameObject Player;
    public GameObject Interface;
    public GameObject TextTime;

    public GameObject B1,B2,B3,
                     B4,B5,B6,
                     B7,B8,B9,B0;

    public float Distance;
    /// <summary>
    /// Seconds left to answer. If it starts at 0 the countdown block is skipped, and only a wrong
    /// answer can set Dead.
    /// </summary>
    public float TimeToDead;
    public float TimeBah = 3;

    public bool IsDetonating;
    public bool Dead;

    public int Nam1, Nam2, Nam3;
    public int ConclusionTest, ConclusionPlayer;
    /// <summary>
    /// Number of digits entered so far.
    /// </summary>
    public int Choose;

	void Start ()    {
        Player = GameObject.FindGameObjectWithTag("Player");

        Nam1 = Random.Range(5, 50);
        Nam2 = Random.Range(10, 50);
        Nam3 = Random.Range(5, 10);

        // Multiplication comes first: with Nam1 = 7, Nam2 = 12 and Nam3 = 5 the answer is 7 + 60 =
        // 67, which has two digits. Integer Random.Range excludes its upper bound, so answers run
        // from 5 + 10*5 = 55 to 49 + 49*9 = 490 and always have two or three digits.
        ConclusionTest = Nam1 + Nam2 * Nam3;
	}
	void Update ()
    {
        // Keypad presses are read every frame, even before the bomb is triggered, and they count
        // toward Choose.
        ClickNams();
        Distance = Vector3.Distance(transform.position, Player.transform.position);
        // Nothing here clears IsDetonating, so the quiz and timer keep running after the player
        // steps away.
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
        // Once Choose reaches the number of digits of ConclusionTest, any answer other than
        // ConclusionTest sets Dead, and the right one defuses the bomb.
        if(Choose >= ConclusionTest.ToString().Length)
        {
            if(ConclusionPlayer != ConclusionTest)
            {
                Dead = true;
            }
            else if(!Dead)
            {
                Interface.SetActive(false);
                Destroy(gameObject);
            }
        }
    }
    // TimeBah seconds after Dead the player's health is 0 and the bomb is gone.
    void OnDead()
    {
        TimeBah -= Time.deltaTime;
        if(TimeBah <= 0)
        {
            Player.GetComponent<_Health>().Health = 0;
            Destroy(gameObject);
        }
    }
    // The Interface asks the sum while TimeToDead counts down on TextTime; at 0 the bomb is Dead.
    void OnIsDetonating()
    {
        Interface.SetActive(true);
        Interface.GetComponent<TextMesh>().text = Nam1 + " + " + Nam2 + " * " + Nam3;
        if(TimeToDead > 0)
        {
            TimeToDead -= Time.deltaTime;
            if(TimeToDead <= 0)
            {
                TimeToDead = 0;
                Dead = true;
            }
        }
        // Mathf.Round shows whole seconds; for example, 4.6 seconds remaining displays as 5.
        TextTime.GetComponent<TextMesh>().text = string.Empty + Mathf.Round(TimeToDead);
    }
    // Each keypad press puts its digit at the end of ConclusionPlayer.
    void ClickNams()
    {
        if(B1.GetComponent<_Button>().IsActive)
        {
            // Earlier digits shift left: pressing 6 and then 7 gives 6*10 + 7 = 67.
            ConclusionPlayer = ConclusionPlayer * 10 + 1;
            Choose++;
            B1.GetComponent<_Button>().IsActive = false;
        }
        if(B2.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 2;
            Choose++;
            B2.GetComponent<_Button>().IsActive = false;
        }
        if(B3.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 3;
            Choose++;
            B3.GetComponent<_Button>().IsActive = false;
        }
        if(B4.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 4;
            Choose++;
            B4.GetComponent<_Button>().IsActive = false;
        }
        if(B5.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 5;
            Choose++;
            B5.GetComponent<_Button>().IsActive = false;
        }
        if(B6.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 6;
            Choose++;
            B6.GetComponent<_Button>().IsActive = false;
        }
        if(B7.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 7;
            Choose++;
            B7.GetComponent<_Button>().IsActive = false;
        }
        if(B8.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 8;
            Choose++;
            B8.GetComponent<_Button>().IsActive = false;
        }
        if(B9.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 9;
            Choose++;
            B9.GetComponent<_Button>().IsActive = false;
        }
        if(B0.GetComponent<_Button>().IsActive)
        {
            ConclusionPlayer = ConclusionPlayer * 10 + 0;
            Choose++;
            B0.GetComponent<_Button>().IsActive = false;
        }
    }

}
