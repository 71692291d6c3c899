/*
 * Tracks whether a pointer is held on this element, through the EventSystem handlers or the public
 * pd and pu methods, and logs that state every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class testing : MonoBehaviour,IPointerDownHandler,IPointerUpHandler  {

	bool downFlag,upFlag;
	// Use this for initialization
	void Start () {
	
	}

	public void OnPointerDown(PointerEventData eventData){
		upFlag=false;
		downFlag=true;
		print ("DOWN F CALLED " );

	}

	public void OnPointerUp(PointerEventData eventData){

		upFlag=true;
		downFlag=false;
	}
	public void pd(){
		upFlag=false;

		downFlag=true;
		
		print ("DOWN F CALLED " );

	}
	public void pu(){
		upFlag=true;
		downFlag=false;


	}
	/// <summary>
	/// Before any press both flags are false and nothing prints; after a release "pointer up"
	/// repeats every frame.
	/// </summary>
	void Update(){
		if (downFlag==true) {
			print ("pointer down ");
		} else if (upFlag==true) {
			print ("pointer up ");
		}
	}
}
