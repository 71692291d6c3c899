/*
 * Shows water or mud effects when the player passes through a trigger tagged "BlackWater" or
 * "MudWater". Entering hides the smoke and normal tire particles and shows the body splash and a
 * camera splash. One second later it lets OnTriggerStay turn on the wet tire particles. Leaving
 * restores the tire particles and schedules smoke 5 seconds later. waterOnOff and mudOnOff let
 * each splash play once until ShowSmoke re-arms them, and Update scales the tire particle limits
 * to the saved "Speed" value.
 */
using UnityEngine;
using UnityEngine.UI;

public class waterEffects : MonoBehaviour {

	public GameObject mudParticle;
	public GameObject waterParticle;
	public GameObject smokesParticle;
	public GameObject tireParticle;
	public GameObject waterTireParticle1;
	public GameObject waterTireParticle2;
	public GameObject mudTireParticle1;
	public GameObject mudTireParticle2;

	public GameObject waterSplashOnCamera;
	public GameObject mudSplashOnCamera;
	bool smokeOnOff;
	bool waterOnOff;
	bool mudOnOff;
	int num;

	public GameObject bus;
	// Use this for initialization
	void Start () {
		num = 0;
		smokeOnOff = false;
		waterOnOff = true;
		mudOnOff = true;
		showParticleBool = false;
	}
	float speed;
	// Update is called once per frame
	void Update () {
		// Speed is read from PlayerPrefs each frame and its sign dropped, so reversing counts the
		// same: -8 gives 8, above the cutoff of 6, and each tire system may hold 1000 particles;
		// at 5.9 the cap is 10.
		speed = PlayerPrefs.GetFloat ("Speed", 0);
		speed = Mathf.Abs (speed);
		if (speed < 6) {
			waterTireParticle1.GetComponent<ParticleSystem> ().maxParticles = 10;
			waterTireParticle2.GetComponent<ParticleSystem> ().maxParticles = 10;
			mudTireParticle1.GetComponent<ParticleSystem> ().maxParticles = 10;
			mudTireParticle2.GetComponent<ParticleSystem> ().maxParticles = 10;
		}else{
			waterTireParticle1.GetComponent<ParticleSystem> ().maxParticles = 1000;
			waterTireParticle2.GetComponent<ParticleSystem> ().maxParticles = 1000;
			mudTireParticle1.GetComponent<ParticleSystem> ().maxParticles = 1000;
			mudTireParticle2.GetComponent<ParticleSystem> ().maxParticles = 1000;
		}
	}

	void ShowSmoke(){
		smokesParticle.SetActive (true);
		waterOnOff = true;
		mudOnOff = true;
	}
	private bool showParticleBool;
	void OnTriggerEnter(Collider other){
		print (this.gameObject.tag + " OnTriggerEnter ");
		if (this.gameObject.tag.Equals ("MudWater")) {
			if(other.tag.Equals("Player")){
				print (this.gameObject.tag + " OnTriggerEnter ");
				smokesParticle.SetActive (false);
				smokeOnOff=true;
				// CancelInvoke drops a ShowSmoke still pending from an earlier exit, so
				// re-entering within 5 seconds keeps smoke off; smokeOnOff is set even when the
				// splash is skipped, so the next exit still schedules smoke.
				CancelInvoke ("ShowSmoke");
				tireParticle.SetActive(false);
				if(mudOnOff==true){
					mudTireParticle1.SetActive (false);
					mudTireParticle2.SetActive (false);
					mudParticle.SetActive (true);

					mudSplashOnCamera.SetActive(true);
					hideCameraSplash();
					// Clearing showParticleBool keeps OnTriggerStay from showing the mud tire
					// particles until showTireParticle sets it again 1 second later.
					showParticleBool=false;
					Invoke("showTireParticle",1f);
					// The mud body effect turns off at exit or after 15 seconds, whichever comes
					// first; hideMudSplash does not re-arm mudOnOff.
					Invoke("hideMudSplash",15f);
					mudOnOff=false;
				}


			}
		}
		if (this.gameObject.tag.Equals ("BlackWater")) {
			
			if(other.tag.Equals("Player")){
				smokesParticle.SetActive (false);
				smokeOnOff=true;
				CancelInvoke ("ShowSmoke");
				tireParticle.SetActive (false);
				if(waterOnOff==true){
					// num only counts water splashes for the log message.
					num++;
					print("is in "+num);
				waterParticle.SetActive (true);
					waterSplashOnCamera.SetActive(true);
					hideCameraSplash();
					showParticleBool=false;
					waterTireParticle1.SetActive (false);
					waterTireParticle2.SetActive (false);
					Invoke("showTireParticle",1f);
				Invoke("hideWaterSplash",15f);
					waterOnOff=false;
				}
				
			}
		}
		
	}
	void OnTriggerStay(Collider other){
		if (showParticleBool==true) {
			
			if (this.gameObject.tag.Equals ("BlackWater") && other.tag.Equals("Player")) {
					waterTireParticle1.SetActive (true);
					waterTireParticle2.SetActive (true);
			} else if (this.gameObject.tag.Equals ("MudWater") && other.tag.Equals("Player")) {
					mudTireParticle1.SetActive (true);
					mudTireParticle2.SetActive (true);
			}
		}
	}
	void OnTriggerExit(Collider other){
		print (this.gameObject.tag + " OnTriggerExit ");
		if (this.gameObject.tag.Equals ("MudWater") && other.tag.Equals("Player")) {
			mudParticle.SetActive (false);
			if(smokeOnOff==true){
				Invoke("ShowSmoke",5f);
				smokeOnOff=false;
			}
			tireParticle.SetActive(true);
			mudTireParticle1.SetActive (false);
			mudTireParticle2.SetActive (false);
				
		}
		if (this.gameObject.tag.Equals ("BlackWater") && other.tag.Equals("Player")) {
			print("making it false");
			waterParticle.SetActive (false);
			if(smokeOnOff==true){
				Invoke("ShowSmoke",5f);
				smokeOnOff=false;
			}
			tireParticle.SetActive(true);
			waterTireParticle1.SetActive (false);
			waterTireParticle2.SetActive (false);
		}
	}
	void showTireParticle(){
		showParticleBool = true;
	}
	void hideWaterSplash(){
		print ("false");
		waterParticle.SetActive (false);
	}
	void hideMudSplash(){
		print ("false");
		mudParticle.SetActive (false);
	}
	float fillAmount;
	/// <summary>
	/// Polls every 0.1 seconds and only reads the Image's fillAmount; once it is 0.1 or less the
	/// splash is hidden and its fill reset to 1 so the next splash starts full. Water is checked
	/// first, and with neither splash active the polling stops.
	/// </summary>
	void hideImage(){
		fillAmount = 0;
		if (waterSplashOnCamera.activeInHierarchy) {
			fillAmount = waterSplashOnCamera.GetComponent<Image> ().fillAmount;
			if (fillAmount > 0.1f) {
				Invoke ("hideImage", 0.1f);
			} else {
				waterSplashOnCamera.SetActive(false);
				waterSplashOnCamera.GetComponent<Image> ().fillAmount =1;
			}
		} else if (mudSplashOnCamera.activeInHierarchy) {
			fillAmount = mudSplashOnCamera.GetComponent<Image> ().fillAmount;
			if (fillAmount > 0.1f) {
				Invoke ("hideImage", 0.1f);
			}
			else{
				mudSplashOnCamera.SetActive(false);
				mudSplashOnCamera.GetComponent<Image> ().fillAmount =1;
			}
		}
	}
	public void hideCameraSplash(){
		hideImage ();
	}
}
