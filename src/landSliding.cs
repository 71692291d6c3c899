/*
 * Drives a falling-stone hazard on trigger zones: when the player enters, it shakes the main
 * camera and activates a stone group chosen by the saved "LevelNum" value and this object's tag.
 * Start snapshots the local position of every stone child into empty holder objects. Ten seconds
 * after activation, an Invoke-scheduled hide method deactivates the group and restores the stones
 * for the next pass. The shake runs as a coroutine that Update starts whenever shake_bool is set.
 */
using UnityEngine;
using System.Collections;

public class landSliding : MonoBehaviour {

	public GameObject stones;
	public GameObject stones1;
	public GameObject stones2;
	public GameObject stones3;

	public GameObject[] stonesChild;
	/// <summary>
	/// Each landSliding keeps its own position snapshots, taken in its Start.
	/// </summary>
	private GameObject[] stonesChildSaved;
	public GameObject[] stones1Child;
	private GameObject[] stones1ChildSaved;
	private GameObject[] stones2ChildSaved;
	public GameObject[] stones2Child;
	private GameObject[] stones4ChildSaved;
	public GameObject[] stones4Child;



	public bool shake_bool;

	// Use this for initialization
	void Start () {
		// The holders are new empty scene objects that only carry a copy of each localPosition;
		// they must exist before saveStonePositions reads them.
		stonesChildSaved = new GameObject[stonesChild.Length];
		for (int i=0; i<stonesChildSaved.Length; i++) {
			stonesChildSaved[i]=new GameObject();
		}
		stones2ChildSaved = new GameObject[stones2Child.Length];
		for (int m=0; m<stones2ChildSaved.Length; m++) {
			stones2ChildSaved[m]=new GameObject();
		}
		stones1ChildSaved = new GameObject[stones1Child.Length];
		for (int j=0; j<stones1ChildSaved.Length; j++) {
			stones1ChildSaved[j]=new GameObject();
		}
		stones4ChildSaved = new GameObject[stones4Child.Length];
		for (int k=0; k<stones4ChildSaved.Length; k++) {
			stones4ChildSaved[k]=new GameObject();
		}

		saveStonePositions ();

	}
	
	// Update is called once per frame
	void Update () {
		// shake_it clears shake_bool before its first yield, and StartCoroutine runs that part at
		// once, so one trigger entry starts exactly one coroutine rather than one per frame.
		if (shake_bool==true) {
			StartCoroutine(shake_it ());
		}
	}

	

	void OnTriggerEnter(Collider other)
	{

		if (other.tag.Equals ("Player")) {
						shake_bool = true;

			// At level 12 a zone tagged "12" also enters the next check, fails its tag test there
			// and hits no else, so stones3 stays active.
			if (PlayerPrefs.GetInt("LevelNum",0)==12) {
				
				if (this.gameObject.tag.Equals ("12")) {
					
					stones3.SetActive (true);
					// The hide methods are scheduled by name string, so renaming any of them stops
					// the reset without a compile error.
					Invoke ("hideStoneLevel12", 10f);
				}


			}
			if (PlayerPrefs.GetInt("LevelNum",0)==10 || PlayerPrefs.GetInt("LevelNum",0)==12) {
				
				if (this.gameObject.tag.Equals ("10&12")) {
					
						stones.SetActive (true);
						Invoke ("hideStone", 10f);
				}
				
				
			} else if (PlayerPrefs.GetInt("LevelNum",0)==11 && this.gameObject.tag.Equals ("11")) {

						stones1.SetActive (true);
						Invoke ("hideStone11", 10f);
			} else if (PlayerPrefs.GetInt("LevelNum",0)==11 && this.gameObject.tag.Equals ("11A")) {
					stones2.SetActive (true);
					print ("11A");
					Invoke ("hideStone11A", 10f);
			} else {
				// Reached at any level outside 10 to 12, including the default 0 when "LevelNum"
				// was never saved, and by level 11 zones tagged other than "11" or "11A".
				stones.SetActive (false);
				stones1.SetActive (false);
				stones2.SetActive (false);
				
			}

		
	

		}
		
	}

	IEnumerator shake_it(){
		
		shake_bool = false;
		GameObject.Find ("Main Camera").GetComponent<cameraShake> ().enabled = true;
		GameObject.Find ("Main Camera").GetComponent<cameraShake> ().Shake ();
		yield return new WaitForSeconds(2f);
		Handheld.Vibrate();
	}

	void saveStonePositions(){
		for (int i=0; i<stonesChildSaved.Length; i++) {
			stonesChildSaved[i].gameObject.transform.localPosition=stonesChild[i].gameObject.transform.localPosition;
		}
		for (int i=0; i<stones1ChildSaved.Length; i++) {
			stones1ChildSaved[i].gameObject.transform.localPosition=stones1Child[i].gameObject.transform.localPosition;
		}
		for (int i=0; i<stones2ChildSaved.Length; i++) {
			stones2ChildSaved[i].gameObject.transform.localPosition=stones2Child[i].gameObject.transform.localPosition;
		}
		for (int i=0; i<stones4ChildSaved.Length; i++) {
			stones4ChildSaved[i].gameObject.transform.localPosition=stones4Child[i].gameObject.transform.localPosition;
		}

	}
	/// <summary>
	/// Level 10 restores stonesChild, 12 also stones4Child, and 11 restores stones1Child and
	/// stones2Child.
	/// </summary>
	public void resetPositions(){
		// The level is read when the reset runs, not when the stones were dropped, so a LevelNum
		// change during the 10-second wait restores a different set.
		if (PlayerPrefs.GetInt("LevelNum",0)==10 || PlayerPrefs.GetInt("LevelNum",0)==12) {
			for (int i=0; i<stonesChild.Length; i++) {
				stonesChild[i].gameObject.transform.localPosition=stonesChildSaved[i].gameObject.transform.localPosition;
			}
		}
		if (PlayerPrefs.GetInt("LevelNum",0)==12) {
			for (int i=0; i<stones4Child.Length; i++) {
				stones4Child[i].gameObject.transform.localPosition=stones4ChildSaved[i].gameObject.transform.localPosition;
			}
		}
		if(PlayerPrefs.GetInt("LevelNum",0)==11 ){
			for (int i=0; i<stones1Child.Length; i++) {
				stones1Child[i].gameObject.transform.localPosition=stones1ChildSaved[i].gameObject.transform.localPosition;
			}
			for (int i=0; i<stones2ChildSaved.Length; i++) {
				stones2Child[i].gameObject.transform.localPosition=stones2ChildSaved[i].gameObject.transform.localPosition;
			}
		}
	}
	void hideStone(){

		stones.SetActive (false);
		resetPositions ();
	}
	void hideStoneLevel12(){
		
		stones3.SetActive (false);
		resetPositions ();
	}
	void hideStone11A(){
		resetPositions ();
		stones2.SetActive (false);
		
	}
	void hideStone11(){
		resetPositions ();
		stones.SetActive (false);
		stones1.SetActive (false);
	}
	void hideStone12(){
		resetPositions ();
		stones.SetActive (false);
		stones3.SetActive (false);
	}
}
