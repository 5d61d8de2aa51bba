/*
 * Tracks whether a named joystick is attached and drives the gamepad panel from it. OnEnable
 * stores itself in the static instance, shows the connected or disconnected dialog at most once
 * per run, then loads the touch-controls flag from the GameControls pref. Update rechecks the
 * joysticks every frame, mirrors the result into the static isGamePadStatus and a status label,
 * and treats Escape like the cancel button.
 */
using System;
using UnityEngine.UI;

using UnityEngine;

public class PlayerControlsSwitch : MonoBehaviour
{
	
	public static PlayerControlsSwitch instance;
	public bool jsConnectionStatus;
	bool lastJsConnectionStatus;
	public Text[] statusTexts;
	public Text gamepad_status;
	public GameObject gamepad_dialogueConnected,gamepad_dialogueDisConnected;
    public static bool is_gamePad_dialogue=true;
    public static bool isGamePadStatus;
    public GameObject main_menu;
    bool isClickOKbtn;
    MenuGUIEvents mge;
	void OnEnable ()
	{
		instance = this;
        if(is_gamePad_dialogue)
        {
            // is_gamePad_dialogue is static, so it survives scene reloads; it is cleared only when
            // the matching dialog is assigned, and after that no later enable shows a dialog.
            if(Array.Exists(Input.GetJoystickNames(), name => name != string.Empty))
            {
                if(gamepad_dialogueConnected)
                {
                    is_gamePad_dialogue=false;
                    gamepad_dialogueConnected.SetActive(true);
                }
            }
        
            else
            {
                    if(gamepad_dialogueDisConnected)
                    {
                    is_gamePad_dialogue=false;
                    gamepad_dialogueDisConnected.SetActive(true);
                    }
            }
        }
		UpdateFromPrefs ();
	}
    void Update () {
        int nullJsCount = 0;
        int nOfJs = Input.GetJoystickNames().Length;
        for(int i=0; i<nOfJs; i++)
        {
            if(Input.GetJoystickNames()[i].Equals(string.Empty))
            {
                nullJsCount++;
            }
        }
        // Connected means at least one non-blank name: two names with one blank still count as
        // connected, while a single blank name alone does not.
        jsConnectionStatus = nOfJs>0 && nullJsCount<nOfJs;
        if(jsConnectionStatus != lastJsConnectionStatus)
        {
            lastJsConnectionStatus = jsConnectionStatus;
        } 

        if(jsConnectionStatus)
        {
            isGamePadStatus=true; 
            PlayerPrefs.GetInt("GamePadActive",1);
            if(gamepad_status)
		    gamepad_status.text="Gamepad : Connected!";
        }
		else {
             PlayerPrefs.GetInt("GamePadActive",0);
            if(!isClickOKbtn){
                isGamePadStatus=false;
            }
			if(gamepad_status)
			gamepad_status.text="Gamepad : Disonnected!";       
            }
        if(Input.GetKeyDown(KeyCode.Escape)){
            gamepadCancelbtn();
        }
    }
    
	string IsTouchControlsString = "GameControls"; //0: Gamepad 1: Touchscreen
	bool varIsTouchControlsOnly = true; //1: Touchscreen 0: Gamepad
	public bool isTouchControls {
		get { return varIsTouchControlsOnly; } //1: Touchscreen 0: Gamepad
		set { varIsTouchControlsOnly = value; UpdateIntoPrefs (); }
	}


	void UpdateIntoPrefs ()
	{	
		PlayerPrefs.SetInt (IsTouchControlsString, varIsTouchControlsOnly ? 1 : 0);
		PlayerPrefs.Save ();
	}

	void UpdateFromPrefs ()
	{
		// A missing key reads as 1, so controls default to touch-only.
		varIsTouchControlsOnly = (PlayerPrefs.GetInt (IsTouchControlsString, 1) == 1);
	}
	public void gamepadOKbtn ()
	{
		Application.LoadLevel ("Demo");

	}
	public void gamepadCancelbtn ()
	{

          main_menu.SetActive(true);
          // Deactivating its own object also stops this Update.
          this.gameObject.SetActive(false); 
		if(gamepad_dialogueConnected)
		gamepad_dialogueConnected.SetActive(false);
		if(gamepad_dialogueDisConnected)
		gamepad_dialogueDisConnected.SetActive(false);
	}
}
