using UnityEngine;//Unity Library for calling Unity Monobehaviour and other built in function
using UnityEngine.SceneManagement;//This library is for Unity Scene Management.
using UnityEngine.UI;//This library is used for calling the Unity built-in UI components

public class InGameFollowCharCanvas : MonoBehaviour {
	public static InGameFollowCharCanvas myInstant;//A variable to store reference  (ID) with current script name

	void Awake() {
		// Only one reference is kept; if several copies exist, the last to wake overwrites it.
		myInstant = this;//auto-reference for my current position (object parameter in Hierachy)
	}
	void Start() {//Inbuild Function called while it will start //This will execute only 1 time  after every script is loaded.
	}

	void Update() {//Inbuild Function called while game get UPDATED //This will loop every time after game get update.
		// Repeated each frame so the canvas keeps facing a moving camera;
		// GameUiController.myInstant and mainCam must already be set.
		transform.LookAt(GameUiController.myInstant.mainCam.transform);//"transform" always reference for object the script attach to (this has to get first)
	}
}
