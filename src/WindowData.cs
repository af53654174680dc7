/*
 * Describes one window to show: its type, init arguments, close callback and modal flag, plus the
 * WindowBase and Transform filled in once shown. show instantiates the prefab named after the
 * window type and places it under the "Anchor" object at the depth WindowManager.GetDepth returns.
 * It then links the WindowBase back to this data and the close callback before calling Init and
 * show. If that fails, it logs the error, and a non-modal window without a WindowBase is dropped
 * from the queue.
 */
using UnityEngine;
using System;

public class WindowData {
	
	public EGameWindow window_name;
	public object init_vars;
	public WindowBase windowBase;
	public Action<WindowData> m_CloseEvent;
	public bool isModal = false;
	public Transform transform;
	public object returnParameters;
	
	//########################################
	
	public WindowData() {}
	
	public WindowData(EGameWindow window_name, object init_vars) {
		this.window_name = window_name;
		this.init_vars = init_vars;
	}

	public void hide() {
		if(windowBase != null)
			windowBase.hide();
	}
	
	public void init(object _init_vars) {
		 // windowBase is set only by show, so this must follow a successful show.
		 windowBase.Init(_init_vars);
	}
	
	public void show()
	{
		try
		{
			GameObject prefab = ResourcesManager.instance.LoadPrefab(window_name.ToString());
			
			GameObject go = (GameObject)GameObject.Instantiate(prefab);

			// GetDepth searches for this tag, so each window shown afterwards is placed further
			// along z than this one.
			go.tag = "Window";
			go.transform.parent = GameObject.Find("Anchor").transform;
			go.transform.localPosition = new Vector3(0, 0, WindowManager.GetDepth());
			go.transform.localScale = Vector3.one;
			
			windowBase = go.GetComponentInChildren<WindowBase>();
			
			if(windowBase != null) {
				// Assigned before Init and show so both already see the callback and this data.
				windowBase.OnWindowCloseAction = m_CloseEvent;
				windowBase.windowData = this;
				windowBase.Init(init_vars);
				windowBase.show();
			}
			
			// Reached only when nothing above threw. show_modal_window treats a null transform as
			// a failed show.
			transform = go.transform;
		}
		catch (Exception e)
		{
			// Reported; a queued window that never came up leaves the queue so the next one shows.
			Debug.LogException(e);
			if(windowBase == null && !isModal) {
				WindowManager.on_window_not_shown(this);
			}
		}
	}
}
