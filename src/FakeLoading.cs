/*
 * Shows a loading overlay, the first child, whenever the app is paused and hides it after a timer,
 * reporting start and end through CMSLoadingStarted and CMSLoadingHidden. The object survives
 * scene loads, and after each load it moves its overlay one unit in front of the main camera.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FakeLoading : MonoBehaviour {

	public static bool showFakeLoading = true;
	/// <summary>
	/// Seconds, as passed to Invoke.
	/// </summary>
	public static int fakeLoadingRemovalTimer = 8;

	private static FakeLoading instance;

	public static FakeLoading Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType(typeof(FakeLoading)) as FakeLoading;
			}
			return instance;
		}
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnLevelLoaded;
	}
	
	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelLoaded;
	}
	
	void OnLevelLoaded(Scene scene , LoadSceneMode mode){

		// Moves only when the panel's z differs from the camera's z plus 1; the second child gets
		// the same position.
		if(transform.GetChild(0).GetChild(0).position.z != Camera.main.transform.position.z + 1f){
			Transform panel = transform.GetChild(0).GetChild(0);
			Vector3 pos = new Vector3(0f,0f,Camera.main.transform.position.z + 1f);
			transform.GetChild(0).GetChild(1).position = pos;
			panel.position = pos;
		}
	}

	void Awake(){
		DontDestroyOnLoad(gameObject);
	}

	private void DisableFakeLoadingPopup(){ 
		transform.GetChild(0).gameObject.SetActive(false);
		ZenvirixCMS.Instance.CMSLoadingHidden();
	}
	
	void OnApplicationPause(bool status){
		if(status && showFakeLoading){
			// Any pending hide is cancelled first, so repeated pauses restart the full wait
			// instead of hiding early.
			CancelInvoke("DisableFakeLoadingPopup");
			transform.GetChild(0).gameObject.SetActive(true);
			Invoke("DisableFakeLoadingPopup",fakeLoadingRemovalTimer);
			ZenvirixCMS.Instance.CMSLoadingStarted();
		}
	}

	/// <summary>
	/// Turns showing back on and hides a visible overlay at once.
	/// </summary>
	public void SetShowFakeLoading(){
		if(showFakeLoading == false)
			showFakeLoading = true;
		if(transform.GetChild(0).gameObject.activeSelf){
			CancelInvoke("DisableFakeLoadingPopup");
			DisableFakeLoadingPopup();
		}
	}
}
