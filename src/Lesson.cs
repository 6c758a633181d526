/*
 * Shows a tutorial one Lessons page at a time and steps forward each time ButtonNext is pressed.
 * After the last page it hides the button, shows the loading icon and loads scene LoadindLevel.
 */
using UnityEngine;

public class Lesson : MonoBehaviour {

    public int LoadindLevel;
    public int CurrentLesson;

    public GameObject[] Lessons;
    public GameObject ButtonNext;
    public GameObject LoadingIcon;
	void Start ()    {
        Lessons[0].SetActive(true);
        ButtonNext.SetActive(true);
        LoadingIcon.SetActive(false);
	}
	void Update ()    {
        if(ButtonNext.GetComponent<_Button>().IsActive)
        {
            // With 3 lessons, presses take CurrentLesson from 0 to 1, 2 and 3. The fourth press
            // makes it 4, which exceeds Lessons.Length, so page index 4 - 2 = 2 is hidden and the
            // level loads.
            if(CurrentLesson <= Lessons.Length)
            {
                CurrentLesson++;
            }
            if(CurrentLesson > Lessons.Length)
            {
                ButtonNext.SetActive(false);

                Lessons[CurrentLesson -2].SetActive(false);

                LoadingIcon.SetActive(true);

                Application.LoadLevel(LoadindLevel);
            }
            ButtonNext.GetComponent<_Button>().IsActive = false;
        }

        // When CurrentLesson equals Lessons.Length the pages are left as they are, so the last
        // page stays visible until the next press.
        if(CurrentLesson < Lessons.Length)
        {
            for (int i = 0; i < Lessons.Length; i++)
            {
                if (i == CurrentLesson)
                {
                    Lessons[i].SetActive(true);
                }
                if (i != CurrentLesson)
                {
                    Lessons[i].SetActive(false);
                }
            }
        }
	}
}
