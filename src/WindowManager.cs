/*
 * Static queue of windows shown one at a time, plus a single modal window kept outside the queue.
 * show_window appends and starts the queue if nothing is showing. add_window_to_show_list appends
 * and re-sorts without showing, and add_next_window_to_show_list inserts at the front. Sorting by
 * the EGameWindow integer value is reapplied whenever the list is shown, so lower values come
 * first. show_next_window shows the head of the list as current_window; once the list is empty it
 * runs the one-shot OnCloseWindowList callback. OnWindowClose and on_window_not_shown remove the
 * entry, clear current_window and advance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class WindowManager {
	
	private static List<WindowData> windowsList = new List<WindowData>();
	private static Action OnCloseWindowList;
	internal static WindowData current_window;
	internal static WindowData modal_window = null;
	
	
	public static int WindowsCountInList {
		get {
			return windowsList.Count;
		}
	}
	
	public static void show_modal_window(EGameWindow _window_name, object _init_vars = null, Action<WindowData> close_event = null) {
		// A new modal replaces the previous modal_window reference and is never added to
		// windowsList.
		modal_window = new WindowData {window_name = _window_name, init_vars = _init_vars, m_CloseEvent = close_event, isModal = true};
		modal_window.show();
		// A null transform means WindowData.show caught an exception before finishing, so there is
		// nothing to reposition.
		if(modal_window.transform == null) {
			return;
		}
		
		Vector3 pos = modal_window.transform.localPosition;
		// This window is now tagged and included in the search. If existing windows reach z -20,
		// show placed it at -30, and this moves it to -40.
		pos.z = GetDepth();
		modal_window.transform.localPosition = pos;
	}
	/// <summary>
	/// Starts at 0, so the result is always -10 or lower. With windows at -10 and -30 it returns
	/// -40; with no tagged active windows it returns -10.
	/// </summary>
	public static float GetDepth() {
		
		float depth = 0; 
		
	    GameObject[] windowObjects;
        windowObjects = GameObject.FindGameObjectsWithTag("Window");
		 
		foreach(GameObject go in windowObjects) {
			if(go.transform.localPosition.z < depth) {
				depth = go.transform.localPosition.z;
			}
		}
		return depth - 10;
		
	}
	public static void show_window(EGameWindow _window_name, object _init_vars = null, Action<WindowData> close_event = null) {
		
		windowsList.Add(new WindowData {window_name = _window_name, init_vars = _init_vars, m_CloseEvent = close_event});
		
		// While a window is showing, the new entry waits until that window closes.
		if(current_window == null) {
			show_windows_list();
		}
	}
	
	public static void add_next_window_to_show_list(EGameWindow window_name, object init_vars = null)
	{
		WindowData wd = new WindowData(window_name, init_vars);
		if(windowsList.Count > 0)
		{
			// The front position holds only until the next sort in show_windows_list or
			// add_window_to_show_list reorders entries by enum value.
			windowsList.Insert(0, wd);
		}
		else
		{
			windowsList.Add(wd);
		}
	}
	
	public static void add_window_to_show_list(EGameWindow _window_name, object _init_vars = null, Action<WindowData> close_event = null) {
		
		windowsList.Add(new WindowData {window_name = _window_name, init_vars = _init_vars, m_CloseEvent = close_event});
		windowsList.Sort(sort_windows_by_priority);
	}
	
	private static int sort_windows_by_priority(WindowData a, WindowData b) {
		// Compares enum integer values, so a window with value 2 comes before one with value 5.
		// List.Sort is not stable, so equal values may swap.
		return ((int)a.window_name).CompareTo((int)b.window_name);
	}
	
	public static void show_windows_list(Action _OnCloseWindowList) {
		// Replaces any earlier callback; show_next_window runs it once when the list runs out,
		// then clears it.
		OnCloseWindowList = _OnCloseWindowList;
		show_windows_list();
	}
	
	public static void show_windows_list()
	{
		windowsList.Sort(sort_windows_by_priority);
		if(current_window == null)
		{
			show_next_window();
		}
	}
	
	public static void clear_window_list()
	{
		windowsList.Clear();
		// Clears the queue and the current reference but does not hide a window already on screen.
		current_window = null;
	}
	
	private static void show_next_window()
	{
		if(windowsList.Count > 0)
		{
			// The shown window stays at index 0 of the list until it is closed.
			current_window = windowsList[0];
			current_window.show();
		}
		else
		{
			if(OnCloseWindowList != null) {
				OnCloseWindowList();
				OnCloseWindowList = null;
			}
			current_window = null;
		}
	}
	
	public static int count_window_in_list()
	{
		return windowsList.Count;
	}
	
	public static bool contains_window(EGameWindow window_name)
	{
		foreach(WindowData window in windowsList)
		{
			if(window.window_name == window_name)
				return true;
		}
		return false;
	}
	
	private static void on_window_close(WindowData wnd) {
		
		// Continues only for a null or modal WindowData; a non-modal one returns here unchanged.
		if(wnd != null && !wnd.isModal) {
			return;
		}
		
		current_window = null;
		windowsList.Remove(wnd);
		
		show_next_window();
	}
	
	internal static void on_window_not_shown(WindowData wnd) {
		// Called from WindowData.show when a queued window failed to appear, so the queue does not
		// stall on it.
		windowsList.Remove(wnd);
		current_window = null;
		show_next_window();
	}
	
	public static void OnWindowClose(WindowBase window) {
		// Closing the modal window neither changes the queue nor advances it.
		if(window.windowData != null && window.windowData.isModal) {
			return;
		}
		
		if(window.windowData != null && windowsList.Contains(window.windowData)) {
			windowsList.Remove(window.windowData);
		}
		
		// A closed window without windowData still clears current_window and advances the queue.
		current_window = null;
		
		show_next_window();
	}
	
	private static WindowData FindWindow(WindowBase window) {
		
		// Returns the first entry that is either this exact WindowBase or the same window type, so
		// an earlier entry of that type can be returned before the exact one.
		foreach(WindowData wd in windowsList) {
			if(wd.windowBase == window) {
				return wd;
			} else if (wd.window_name == window.GetWindowType()) {
				return wd;
			}
		}
		
		return null;
	}
	
	public static void press_back() {
		// Back is sent only to the queued current window; the modal window is not consulted.
		if(current_window != null && current_window.windowBase != null) {
			current_window.windowBase.OnBack();
			return;
		}
	}
}
