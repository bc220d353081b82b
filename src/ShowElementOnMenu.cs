/*
 * Shows an element while the open menu's name is listed in menuNames and hides it otherwise,
 * reacting to MenuManager's open and close events. Popups are skipped when ignorePopUpMenus is
 * set. Showing plays a GameObjectAnimation forward or in reverse if one exists, else toggles
 * objectToEnable, else this object. The first sync waits for PlacementManager's camera.
 */
using UnityEngine;
using System;

public class ShowElementOnMenu : MonoBehaviour
{
	public string[] menuNames;
	public bool ignorePopUpMenus = true;
	public GameObjectAnimation gameObjectAnimation;
	public GameObject objectToEnable;

	/// <summary>
	/// Last state the animation path was driven to; only that path reads it, to skip repeated
	/// requests.
	/// </summary>
	bool shown = false;

	void Start()
	{
		if (gameObjectAnimation == null)
		{
			gameObjectAnimation = GetComponent<GameObjectAnimation>();
		}
		MenuManager.Instance.MenuOpen += HandleMenuOpen;
		MenuManager.Instance.MenuClose += HandleMenuClose;
		
		//Used if Start method fires after loading Camera
		if (PlacementManager.Instance.Cam != null)
		{
			HandleCameraLoaded();
		}
		else
		{
			PlacementManager.Instance.CameraLoaded += HandleCameraLoaded;
		}
	}

	void HandleCameraLoaded()
	{
		//Used if Start method fires after loading Camera
		PlacementManager.Instance.CameraLoaded -= HandleCameraLoaded;
		
		if (MenuManager.Instance.CurrentMenu)
		{
			// shown is set to the opposite of the target, so the SetState call that follows always
			// passes the change check. Example: a listed current menu gives shown false and plays
			// forward; no current menu gives shown true and plays in reverse.
			shown = !Array.Exists(menuNames, delegate(string x)
			{
				return x.Equals(MenuManager.Instance.CurrentMenu.name);
			}
			                      );
			SetState(!shown);
		}
		else
		{
			shown = true;
			SetState(false);	
		}
	}

	void OnDestroy()
	{
		MenuManager.Instance.MenuClose -= HandleMenuClose;
		MenuManager.Instance.MenuOpen -= HandleMenuOpen;
		
		//Used if Camera is destroyed earlier than Start method fires
		PlacementManager.Instance.CameraLoaded -= HandleCameraLoaded;
	}

	void HandleMenuOpen(MenuWindow menuWindow)
	{
		if(!ignorePopUpMenus || menuWindow.windowType == MenuWindowType.NormalWindow)
		{
			SetState(menuWindow);
		}
	}
	
	void HandleMenuClose(MenuWindow menuWindow)
	{
		if(menuWindow.windowType == MenuWindowType.NormalWindow)
		{
			SetState(false);
		}
		else if(menuWindow.windowType == MenuWindowType.PopupWindow)
		{
			if(ignorePopUpMenus)
			{
				return;
			}
			
			SetState(false);

			if(MenuManager.Instance.OpenPopups>0)
			{
				SetState(MenuManager.Instance.CurrentPopupMenu);
			}
			else
			{
				SetState(MenuManager.Instance.CurrentMenu);
			}
		}
	}
	
	void SetState(MenuWindow openedMenu)
	{
		if(openedMenu == null)
		{
			SetState(false);
		}
		else
		{
			foreach(string el in menuNames)
			{
				if(el.Equals(openedMenu.name))
				{
					SetState(true);
					return;
				}
			}
			
			SetState(false);
		}
	}
	
	void SetState(bool state)
	{
		if (gameObjectAnimation) 
		{
			if(shown != state)
			{
				shown = state;
				
				if(state)
				{
					// Interrupting a running animation restarts it in the new direction from
					// |CurrentTime - animationTime|, for example 0.3 for CurrentTime 0.2 and
					// animationTime 0.5.
					if (gameObjectAnimation.IsPlaying)
					{
						gameObjectAnimation.Stop ();
						gameObjectAnimation.Play (Mathf.Abs (gameObjectAnimation.CurrentTime - gameObjectAnimation.animationTime));
					}
					else
					{
						gameObjectAnimation.Play ();
					}
				}
				else
				{
					if (gameObjectAnimation.IsPlaying)
					{
						gameObjectAnimation.Stop ();
						gameObjectAnimation.PlayReverse (Mathf.Abs (gameObjectAnimation.CurrentTime - gameObjectAnimation.animationTime));
						
					}
					else
					{
						gameObjectAnimation.PlayReverse ();
					}
				}
			}
		}
		else if (objectToEnable != null) 
		{
			objectToEnable.SetActive (state);
		} 
		else
		{
			gameObject.SetActive(state);
		}
	}
}
