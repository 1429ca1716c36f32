/*
 * Unity startup component that caps the frame rate at 60, applies FairyGUI defaults, initialises
 * the ad manager and then shows the loading window. When it is destroyed it tears down the
 * TrashMan singleton.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using FairyGUI;


public class LoadingController : MonoBehaviour
{
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		//60帧率保持
		Application.targetFrameRate = 60;

		SettingManager.SetDefaultFont(null);
		UIConfig.modalLayerColor = new Color(0, 0, 0, 1);
		UIConfig.touchScrollSensitivity = 80;
		UIConfig.touchDragSensitivity = 0;

		BUAdSDKManager.InitManager();
		InitLoading();
	}

	void InitLoading()
	{
		Common.PropertyTestLog("Profile LoadingController InitLoading ");

		// Registers the UI bindings before the window is created, so the window's components can
		// use them.
		LoadingUI.LoadingUIBinder.BindAll();

		new LoadingWindow().Show();
		Common.PropertyTestLog("Profile LoadingController ShowWindow LoadingWindow ");
	}

	void OnDestroy()
	{
		destroyTrashMan();
	}

	/// <summary>
	/// 删除垃圾管理器
	/// </summary>
	void destroyTrashMan()
	{
		if (TrashMan.instance == null)
		{
			return;
		}

		Destroy(TrashMan.instance.gameObject);
		// Clearing the static reference means a later call returns early instead of reaching a
		// destroyed object.
		TrashMan.instance = null;
	}
}
