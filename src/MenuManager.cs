/*
 * Opens and closes the MenuWindows found under its object by name. One normal window is current
 * at a time (opening another closes it); popups stack above it and are counted apart;
 * independent windows only show and hide. MenuOpen/MenuClose are raised at once, with the state
 * already updated; MenuOpened/MenuClosed follow on the next frame, when the change is done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public static MenuManager Instance { get; private set; }

	public event Action<MenuWindow> MenuOpen;
	public event Action<MenuWindow> MenuOpened;
	public event Action<MenuWindow> MenuClose;
	public event Action<MenuWindow> MenuClosed;

	/// <summary>
	/// Open windows in the order they were opened.
	/// </summary>
	List<MenuWindow> openWindows = new List<MenuWindow>();
	List<KeyValuePair<MenuWindow, bool>> pendingEvents = new List<KeyValuePair<MenuWindow, bool>>();

	public MenuWindow CurrentMenu
	{
		get { return openWindows.FindLast(w => w.windowType == MenuWindowType.NormalWindow); }
	}

	public MenuWindow CurrentPopupMenu
	{
		get { return openWindows.FindLast(w => w.windowType == MenuWindowType.PopupWindow); }
	}

	public int OpenPopups
	{
		get { return openWindows.FindAll(w => w.windowType == MenuWindowType.PopupWindow).Count; }
	}

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		List<KeyValuePair<MenuWindow, bool>> events = pendingEvents;
		pendingEvents = new List<KeyValuePair<MenuWindow, bool>>();
		foreach (KeyValuePair<MenuWindow, bool> e in events)
		{
			Action<MenuWindow> handler = e.Value ? MenuOpened : MenuClosed;
			if (handler != null)
			{
				handler(e.Key);
			}
		}
	}
	#endregion

	/// <summary>
	/// The window of that name, open or closed, or null when there is none.
	/// </summary>
	public MenuWindow GetMenu(string menuName)
	{
		return Array.Find(GetComponentsInChildren<MenuWindow>(true), w => w.name == menuName);
	}

	/// <summary>
	/// Opens the named window. The second argument's meaning is not shown by its caller; windows
	/// open the same way either way.
	/// </summary>
	public void OpenMenu(string menuName, bool flag)
	{
		MenuWindow window = GetMenu(menuName);
		if (openWindows.Contains(window))
		{
			return;
		}
		if (window.windowType == MenuWindowType.NormalWindow && CurrentMenu != null)
		{
			Close(CurrentMenu);
		}
		openWindows.Add(window);
		window.gameObject.SetActive(true);
		if (MenuOpen != null)
		{
			MenuOpen(window);
		}
		pendingEvents.Add(new KeyValuePair<MenuWindow, bool>(window, true));
	}

	public void CloseMenu(string menuName)
	{
		MenuWindow window = GetMenu(menuName);
		if (openWindows.Contains(window))
		{
			Close(window);
		}
	}

	void Close(MenuWindow window)
	{
		openWindows.Remove(window);
		window.gameObject.SetActive(false);
		if (MenuClose != null)
		{
			MenuClose(window);
		}
		pendingEvents.Add(new KeyValuePair<MenuWindow, bool>(window, false));
	}
}
