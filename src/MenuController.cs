/*
 * Drives the main menu: fades the logo in and out, then brings in the title screen and reads input
 * across four options. It registers itself as GameManager.Instance.controller, through which the
 * controls and credits panels rebind the shared A and B buttons and call TransitionToMainMenu to
 * come back. The waiting flag blocks input until IntroFinished runs, either straight from Start
 * when skipMenuIntro is set or when the fade ends. While navigation is on, UpdateButtons keeps the
 * on-screen A button bound to the highlighted option.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/MenuController")]
public class MenuController : MonoBehaviour
{
	public MenuNavigation nav;
	public UIPanelManager panelManager;
	public Sprite logo;
	public SpriteText logoText;
	public Pulse pulse;
	public UIButton aButton, bButton;
	Color logoColour, logoTextColour;
	float alpha;
	bool canChangeAlpha, increaseAlpha = true;
	bool waiting = true;

	void Awake()
	{
		GameManager.Instance.Awake();
		ControlsManager.Instance.Awake();
		GameManager.Instance.canQuit = false;
	}

	void Start()
	{
		// The panels reach this object through this field, so it must be set before they bind
		// their buttons.
		GameManager.Instance.controller = this;

		nav.canUse = false;
		ScreenButtonState(false);

    	// alpha starts at 0, so the logo and its text begin fully transparent.
    	logoColour = new Color(1f, 1f, 1f, alpha);
    	logo.SetColor(logoColour);

    	logoTextColour = new Color(1f, 1f, 1f, alpha);
    	logoText.SetColor(logoTextColour);

		if (GameManager.Instance.skipMenuIntro)
		{
			IntroFinished();
		}
		else
		{
			StartCoroutine(AlphaFade());
		}
	}

	void Update()
	{
		if (canChangeAlpha)
		{
			LogoFade();
		}

		if (!waiting)
		{
			CheckInput();
			UpdateButtons();
		}
	}

	/// <summary>
	/// Alpha rises at 0.52 per second, about 1.9 seconds to full; at 1 it holds until a WaitFor
	/// finishes, then falls at the same rate, and dropping below 0 ends the intro.
	/// </summary>
	void LogoFade()
	{
        if (increaseAlpha)
        {
	        alpha += Time.smoothDeltaTime * 0.52f;
        }
        else
        {
        	alpha -= Time.smoothDeltaTime * 0.52f;
        }

		if (alpha >= 1)
		{
			alpha = 1;
		    Wait(1f);
		}
		if (alpha < 0)
		{
			// IntroFinished clears canChangeAlpha, so Update stops calling LogoFade.
			alpha = 0;
		    Wait(1f);
		    IntroFinished();
		}

		logoColour = new Color(1f, 1f, 1f, alpha);
    	logo.SetColor(logoColour);

    	logoTextColour = new Color(1f, 1f, 1f, alpha);
    	logoText.SetColor(logoTextColour);
	}

	void CheckInput()
	{
		if (ControlsManager.Instance.GetA_Select())
		{ 
			if (nav.canUse)
			{ 
				// Positions 0 to 3 map to Play, Controls, Credits and Quit; any other value does
				// nothing.
				if (nav.buttonPosition == 0)
				{
					Play();
				}
				else if (nav.buttonPosition == 1)
				{
					Controls();
				}
				else if (nav.buttonPosition == 2)
				{
					Credits();
				}
				else if (nav.buttonPosition == 3)
				{
					Quit();
				}
			}
		}
	}

	public void IntroFinished()
	{
		waiting = false;

		nav.canUse = true;
		ScreenButtonState(true);
		SetState(aButton, true);

		SetState(bButton, false);
		panelManager.BringInImmediate("TitleScreen");

		SoundManager.Instance.Play("PulseHunter", true);
		pulse.canUpdate = true;

		if (canChangeAlpha)
		{
			canChangeAlpha = false;
		}
	}

	void Play()
	{
		GameManager.Instance.canQuit = true;
		SoundManager.Instance.Stop("PulseHunter");
		GameManager.Instance.LoadAndDelete(GameManager.LEVEL_1, GMBase.MENU);
	}

	void Credits()
	{
		// Navigation is locked and B shown; the opened panel binds B to its own Back, which calls
		// TransitionToMainMenu to undo this.
		panelManager.BringIn("Credits_Panel");
		nav.canUse = false;
		SetState(aButton, false);
		SetState(bButton, true);
	}

	void Controls()
	{
		panelManager.BringIn("Controls_Panel");
		nav.canUse = false;
		SetState(aButton, false);
		SetState(bButton, true);
	}

	void Quit()
	{
		Debug.Log("Y U NO STAY???");
		Application.Quit();
	}

	void Wait(float seconds)
	{
		StartCoroutine(WaitFor(seconds));
	}

    IEnumerator WaitFor(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        increaseAlpha = false;
    }

    /// <summary>
    /// Delays the fade by one second before LogoFade starts running in Update.
    /// </summary>
    IEnumerator AlphaFade()
    {
        yield return new WaitForSeconds(1f);
        canChangeAlpha = true;
    }

	void UpdateButtons()
	{
		if (nav.canUse)
		{
			if (nav.buttonPosition == 0)
			{ 
				SetSelectButtonMethod(this, "Play");		
				SetBackButtonMethod(null, string.Empty);
			}
			else if (nav.buttonPosition == 1)
			{ 
				SetSelectButtonMethod(this, "Controls");
				SetBackButtonMethod(null, string.Empty);
			}
			else if (nav.buttonPosition == 2)
			{ 
				SetSelectButtonMethod(this, "Credits");	
				SetBackButtonMethod(null, string.Empty);
			}
			else if (nav.buttonPosition == 3)
			{ 
				SetSelectButtonMethod(this, "Quit");			
				SetBackButtonMethod(null, string.Empty);
			}	
		}
	}

	public void ScreenButtonState(bool state)
	{
		if (aButton != null) { ObjectManager.Set_Active(aButton.gameObject, state); }	
		if (bButton != null) { ObjectManager.Set_Active(bButton.gameObject, state); }
	}

	public void SetState(UIButton button, bool state)
	{
		GameManager.Instance.SetMenuButtonState(button, state);
	}

	public void SetSelectButtonMethod(MonoBehaviour script, string method)
	{
		SetButtonMethod(aButton, script, method);
	}
	
	public void SetBackButtonMethod(MonoBehaviour script, string method)
	{
		SetButtonMethod(bButton, script, method);
	}

	void SetButtonMethod(UIButton button, MonoBehaviour script, string method)
	{
		if (button != null)
		{
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = method;
		}
	}

	/// <summary>
	/// Reverses Credits and Controls: unlocks navigation, shows A, hides B, brings the title screen
	/// back in and resets the menu pulse to size 0.
	/// </summary>
	public void TransitionToMainMenu()
	{
		nav.canUse = true;
		SetState(aButton, true);
		SetState(bButton, false);
		panelManager.BringIn("TitleScreen");

		pulse.Reset();
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
