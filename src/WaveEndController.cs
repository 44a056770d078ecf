/*
 * Drives the end-of-wave screen from WaveManager's static WaveNum and isWaveComplete. Every frame,
 * Update rereads the wave number. While the number is 0, it shows the mission-begin layout;
 * otherwise it applies the completed or failed background and button visibility. The same
 * component also acts as a single button. Hover and press swap BtnGuiTexture between two images,
 * and mouse release dispatches on btn_type to advance, restart, quit or go home.
 */
using UnityEngine;
using System.Collections;

public class WaveEndController : MonoBehaviour {

	public string btn_type;
	public GUITexture BtnGuiTexture;
	public Texture2D normalBtnImage;
	public Texture2D SelecterBtnImage;
	
	public GameObject bg;
	public Texture2D MissionBegin;
	public Texture2D lvl_complete;
	public Texture2D lvl_failed;
	
	
	public GameObject btn_home;
	public GameObject btn_next;
	public GameObject btn_restart;
	
	public GameObject WaveMessage;
	public GameObject WaveMessageTxt;
	public GameObject WaveNumber;
	       
	public GameObject WaveManagerObj;
	private int WaveNum;
	private int TotalWaves;

	// Use this for initialization
	public virtual void Start () {
		ShowEndText();
		btn_next.SetActive(true);
		WaveNum = WaveManager.WaveNum;
		// Index of the last wave, read once; with 5 Waves this is 4.
		TotalWaves = WaveManagerObj.GetComponent<WaveManager>().Waves.Length-1;
	}

	// Update is called once per frame
	public virtual void Update () {
		WaveNum = WaveManager.WaveNum;
		// Restarted on each frame that WaveNum is 0; neither branch below changes the background
		// for wave 0, so this layout stays.
		if(WaveNum == 0 )
			StartCoroutine(HideObjectsIfWaveZero());
		if(WaveManager.isWaveComplete)
			OnCompleteAction();
		else
			OnFailedAction();
	}
	
	public virtual IEnumerator HideObjectsIfWaveZero() {
		bg.GetComponent<GUITexture>().texture = MissionBegin;
		btn_restart.SetActive(false);
		btn_home.SetActive(false);
		WaveNumber.SetActive(false);
		yield return new WaitForSeconds(1);
	}
	
	public virtual void OnCompleteAction () {
		if(WaveNum != 0)
		{
			bg.GetComponent<GUITexture>().texture = lvl_complete;
			btn_restart.SetActive(true);
			btn_home.SetActive(true);
			WaveMessageTxt.SetActive(true);
			WaveNumber.SetActive(true);
		}
		ShowEndText();
		btn_next.SetActive(true);
	}

	
	public virtual void ShowEndText() {
		// Messages are indexed from zero, so wave 1 shows WaveEndMessages[0]; the guard keeps wave
		// 0 from reading index -1.
		if(WaveManager.WaveNum > 0)
			WaveMessage.GetComponent<GUIText>().text = WaveManagerObj.GetComponent<WaveManager>().WaveEndMessages[WaveManager.WaveNum-1];
		WaveNumber.GetComponent<GUIText>().text = WaveManager.WaveNum.ToString();
	}

	
	public virtual void OnFailedAction () {
		if(WaveNum != 0)
		{
			bg.GetComponent<GUITexture>().texture = lvl_failed;
			btn_restart.SetActive(true);
			btn_home.SetActive(true);
			WaveMessageTxt.SetActive(false);
			WaveNumber.SetActive(false);
		}
	}

	
	public virtual void OnMouseEnter () {
		BtnGuiTexture.texture = SelecterBtnImage;

	}

	
	public virtual void OnMouseExit () {
		BtnGuiTexture.texture = normalBtnImage;
	}

	
	public virtual void OnMouseDown () {
		BtnGuiTexture.texture = SelecterBtnImage;
	}

	
	public virtual void OnMouseUp () {
		action_perform_on_btns();
		BtnGuiTexture.texture = normalBtnImage;
	}

	
	public virtual void action_perform_on_btns () {
		if( btn_type == "btn_Next"  &&  FindObjectOfType(typeof(WaveManager)) ){
		    // Uses the WaveNum cached by the last Update; with 5 waves, Next advances from waves 1
		    // to 4, and from wave 5 it unlocks the next map instead.
		    if(WaveNum <= TotalWaves)
			   ((WaveManager)FindObjectOfType(typeof(WaveManager))).NextWave();
			else
			{
				UnlockNextMap();
				Application.LoadLevel("LevelSelection");
			}
		   
		}
		
		if( btn_type == "btn_Restart"){
			Application.LoadLevel(Application.loadedLevelName);
		}
		
		if( btn_type == "btn_Quit"){
			Debug.Log("Quit");
			Application.Quit();
		}
		if( btn_type == "btn_Home"){
			GameStarter.showStory = false;
			Application.LoadLevel("Story");
		}
	}

	
	public virtual void UnlockNextMap () {
		// With CurrentMap 2 this sets Map_3_Available to 1.
		var LatestMapIndex = PlayerPrefs.GetInt("CurrentMap") + 1;
		PlayerPrefs.SetInt("Map_" + LatestMapIndex + "_Available", 1 );
	}
}
