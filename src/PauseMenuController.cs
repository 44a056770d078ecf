/*
 * Drives one pause-menu button by swapping its GUITexture between normal and selected images on
 * hover and press, then acting by btn_type on release. SetObjects shows the menu and wave-end
 * camera while hiding the player and controls, or the reverse. Enabling or starting the component
 * shows the menu side.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseMenuController : MonoBehaviour
{
	public string btn_type;

	public GUITexture BtnGuiTexture;

	public Texture2D normalBtnImage;

	public Texture2D SelecterBtnImage;

	public GameObject pauseMenu;

	public GameObject player;

	public GameObject WaveEndCamera;

	public GameObject controls;

	public virtual void OnEnable()
	{
		this.SetObjects(false);
	}

	public virtual void Start()
	{
		this.SetObjects(false);
	}

	public virtual void SetObjects(bool val)
	{
		// With true, gameplay objects show and menu objects hide; with false, the reverse.
		this.pauseMenu.SetActive(!val);
		this.player.SetActive(val);
		this.controls.SetActive(val);
		this.WaveEndCamera.SetActive(!val);
	}

	public virtual void OnMouseEnter()
	{
		this.BtnGuiTexture.texture = this.SelecterBtnImage;
	}

	public virtual void OnMouseExit()
	{
		this.BtnGuiTexture.texture = this.normalBtnImage;
	}

	public virtual void OnMouseDown()
	{
		this.BtnGuiTexture.texture = this.SelecterBtnImage;
	}

	public virtual void OnMouseUp()
	{
		action_perform_on_btns();
		this.BtnGuiTexture.texture = this.normalBtnImage;
	}

	public virtual void action_perform_on_btns()
	{
		// Each branch sets Time.timeScale to 1 so play resumes or reloads at normal speed; an
		// unmatched btn_type does nothing.
		if (this.btn_type == "btn_Resume")
		{
			this.SetObjects(true);
			Time.timeScale = 1;
		}
		if (this.btn_type == "btn_Restart")
		{
			Time.timeScale = 1;
			Application.LoadLevel(Application.loadedLevelName);
		}
		if (this.btn_type == "btn_Home")
		{
			Time.timeScale = 1;
			// Clears the static flag before the Story scene loads.
			GameStarter.showStory = false;
			Application.LoadLevel("Story");
		}
	}
}
