using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a random voice line every 30 to 49 seconds.
/// </summary>
public class voises : MonoBehaviour {

	public GameObject[] VoisesObj;

	// Use this for initialization
	void Start () {
		StartCoroutine (Say ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Say (){
		for(;;){
			// Indexes 0 to 9, so VoisesObj needs at least 10 entries.
			Instantiate(VoisesObj[Random.Range(0,10)], transform.position, transform.rotation);
			yield return new WaitForSeconds(Random.Range(30,50));
		}
	}
}
