/*
 * Runs a map's waves in order and exposes WaveNum and isWaveComplete as statics for the end
 * screen. While spawnenable is set, Update counts Enemy-tagged objects and refreshes the counters.
 * Once none remain, it shows a side button and half a second later moves to the next wave, or
 * after the last wave unlocks the next map and loads LevelSelection. ActionToPerformAfterWaveOver
 * stops a wave and switches to the end menu; NextWave brings play back.
 */
using UnityEngine;
using System.Collections;

public class WaveManager : MonoBehaviour {
	
	public GameObject[] gos ;
	public static int WaveNum;
	public GameObject[] Waves;
	public string[] WaveEndMessages;
	public int[] NumEenemyWave; //number of enemies in each wave//
	public int NumEnemyInWave;
	public float TimeBeforeStartWave = 7;

	public GameObject player;

	public GameObject WaveEndMenu;
	public GameObject WaveEndCamera;
	public GameObject controls;

	public GameObject btn_Right;
	public GameObject btn_Left;

	public GameObject TotalEnemies;
	public GameObject CurrentEnemies;
	
	private bool spawnenable;
	public static bool isWaveComplete ;
	// Use this for initialization
	public virtual void Start () {

		// An odd index makes EnableButton show the left button.
		ChangePositionController.index = 1;
		spawnenable = true;
		WaveNum = 1;
		Waves[WaveNum - 1].SetActive(true);
	}

	// Update is called once per frame
	public virtual void Update () {
		if(spawnenable)
		{
			// Wave 1 reads NumEenemyWave[0]; the check skips waves past the array.
			if(WaveNum <= NumEenemyWave.Length )
		   		NumEnemyInWave = NumEenemyWave[WaveNum-1];
			gos = GameObject.FindGameObjectsWithTag("Enemy");
			
		    if( (gos.Length )<= 0)
				StartCoroutine(AllEnemiesDied());
			DisplayEnemiesCount();
			
		}
	}

	//display totalEnemies==numberOfenemiesInWave  //currentenemies == no.ofenemiesLeft
	public virtual void DisplayEnemiesCount () {
	    TotalEnemies.GetComponent<GUIText>().text = NumEnemyInWave.ToString();
		CurrentEnemies.GetComponent<GUIText>().text = GameObject.FindGameObjectsWithTag("Enemy").Length.ToString();
	}
	   
	public virtual IEnumerator AllEnemiesDied () {
		// Cleared before the first yield, so Update does not start this coroutine again on later
		// frames.
		spawnenable = false;
		EnableButton();
		yield return new WaitForSeconds(0.5f);
		DirectStartNextWave();
	}

	public virtual void EnableButton () {
		// Shown only when a later wave exists: with 3 Waves, after waves 1 and 2.
		if(WaveNum <= Waves.Length-1)
		{
			if(ChangePositionController.index % 2 == 0)
				btn_Right.SetActive(true);
			else
				btn_Left.SetActive(true);
		}
	}

	 
	public virtual void ActionToPerformAfterWaveOver (bool waveStatus) {
		if(!waveStatus)
		  ShowAd();
		isWaveComplete = waveStatus;
		spawnenable = false;
		Waves[WaveNum - 1].SetActive(false);
		SetObjects(false);
	}

	public virtual void ShowAd () {
			Debug.Log("Show Ad mob Interstitial");
			GameObject.Find("AdsController").SendMessage("AdmobInterShow",SendMessageOptions.DontRequireReceiver);//INTERSTITIAL
	}
	
	
	public virtual void SetObjects (bool val) {
		player.SetActive(val);
		WaveEndMenu.SetActive(!val);
		WaveEndCamera.SetActive(!val);
		controls.SetActive(val);
	}

	public virtual void NextWave () {
		WaveNum++;
		// Unlike Update's check, this excludes the last entry; with 3 entries and WaveNum 3,
		// Update loads NumEenemyWave[2] on its next frame.
		if(WaveNum < NumEenemyWave.Length)
		    NumEnemyInWave = NumEenemyWave[WaveNum-1];
		Waves[WaveNum - 1].SetActive(true);
		spawnenable = true;
		SetObjects(true);
	}
	
	public virtual void DirectStartNextWave () {
		spawnenable = false;
		Waves[WaveNum - 1].SetActive(false);
		// With 3 Waves, wave 2 advances to wave 3, and finishing wave 3 unlocks the next map.
		if(WaveNum <= Waves.Length-1)
		{
			WaveNum++;
			if(WaveNum < NumEenemyWave.Length)
		    	NumEnemyInWave = NumEenemyWave[WaveNum-1];
			Waves[WaveNum - 1].SetActive(true);
			spawnenable = true;
		}
		else
		{
			UnlockNextMap();
			Application.LoadLevel("LevelSelection");
		}
	}

		
	public virtual void UnlockNextMap () {
		var LatestMapIndex = PlayerPrefs.GetInt("CurrentMap") + 1;
		PlayerPrefs.SetInt("Map_" + LatestMapIndex + "_Available", 1 );
	}
}
