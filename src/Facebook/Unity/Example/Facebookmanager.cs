/*
 * Runs the game's Facebook features. Awake initializes the SDK or logs an app activation, stores
 * this instance in FBInstance, and removes the lock objects when the "fbshare" pref is 2. A
 * successful LogIn schedules pop one second later, and pop starts a coroutine that screenshots the
 * screen, saves it as PNG and posts it to "me/photos" for Callback to record. UnlockMode writes
 * that same pref, so locks removed once stay removed on later loads.
 */
namespace Facebook.Unity.Example
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using UnityEngine;
	internal class  Facebookmanager : MenuBase
	{
		public GameObject[] Locks;
		public GameObject FBCanvas;
		public GameObject FBCanvas2;
		/// <summary>
		/// Set in Awake to the latest instance so other scripts can reach it directly.
		/// </summary>
		public static Facebookmanager FBInstance;
		private int FBStatus;
		/// <summary>
		/// Written only by Callback, together with lastResponseTexture.
		/// </summary>
		private string lastResponse = string.Empty;
		private string ApiQuery = string.Empty;
		private Texture2D lastResponseTexture;

		protected override bool ShowDialogModeSelector ()
		{
			return false;
		}

		protected override void GetGui ()
		{
		}
		void Awake() {

			FBInstance=this;
			if (!FB.IsInitialized) {
				FB.Init (null,null,null);
			}
			else {
				FB.ActivateApp ();
			}


			// 2 is the value UnlockMode stores.
			if (PlayerPrefs.GetInt ("fbshare") == 2) {
				for (int i = 0; i < Locks.Length; i++) {
					Destroy (Locks [i]);
				}
			}

		}
		public void LogIn() {
			FB.LogInWithReadPermissions(null, this.OnLogIn);
		}
		void OnLogIn(ILoginResult result)
		{

			if (FB.IsLoggedIn){
				// Invoke finds the method by name, so pop must keep that exact name.
				Invoke ("pop", 1);

			}else {
				Debug.Log ("Canceled Login");
			}
		}
		/// <summary>
		/// Android only: a null launch intent, or an exception while asking the activity's
		/// PackageManager for one, yields false.
		/// </summary>
		public bool IsAppInstalled(string bundleID){//com.facebook.katana

			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
			Debug.Log(" ********LaunchOtherApp ");
			AndroidJavaObject launchIntent = null;
			try{
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
			}
			catch(Exception ex){
				Debug.Log("exception"+ex.Message);
			}

			if (launchIntent == null)
				return false;
			return true;

		}
		public void Share(){

			if (IsAppInstalled ("com.facebook.katana")) {
				FB.Mobile.ShareDialogMode = ShareDialogMode.WEB;
			} else {
				FB.Mobile.ShareDialogMode = ShareDialogMode.WEB;
			}

			// The outcome goes to HandleResult, which is inherited.
			FB.ShareLink(
				new System.Uri("https://video.example/studio/videos/0000000000000000/"),
				"TunnelTrouble! Love this game!",
				"Wow..! Amazing GamePlay, Lots Of Fun.!!",
				new System.Uri("https://files.example/s/icon%202.png?dl=0"),
				HandleResult);


		}
		public void UnlockMode(){
			PlayerPrefs.SetInt ("unlockmine", 2);
			PlayerPrefs.SetInt ("minelevel", 2);
			// Of these three keys, only fbshare is read here, by Awake.
			PlayerPrefs.SetInt ("fbshare", 2);
			FBCanvas.SetActive (false);
			FBCanvas2.SetActive (false);
			for (int i = 0; i < Locks.Length; i++) {
				Destroy (Locks [i]);
			}
		}

		void pop (){

			StartCoroutine ("ShareImageShot");
		}

		IEnumerator ShareImageShot(){
			// ReadPixels needs the finished frame, so capture waits until rendering has ended.
			yield return new WaitForEndOfFrame ();
			Texture2D screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24,true);
			screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			screenTexture.Apply();

			byte[] dataToSave = screenTexture.EncodeToPNG();
			// The PNG bytes are already held, so the texture can be freed before saving and
			// uploading them.
			Destroy(screenTexture);
			string destination = Path.Combine(Application.persistentDataPath, "image");
			File.WriteAllBytes(destination, dataToSave);
			WWWForm wwwForm = new WWWForm();
			// The POST body is this form, with the PNG under field "image".
			wwwForm.AddBinaryData("image", dataToSave, "InteractiveConsole.png");
			FB.API("me/photos", HttpMethod.POST, this.Callback, wwwForm);
		}

		private void Callback(IGraphResult result)
		{
			// An error wins; on success a texture is kept only when ApiQuery contains "/picture".
			lastResponseTexture = null;
			if (result.Error != null)
			{
				lastResponse = "Error Response:\n" + result.Error;
			}
			else if (!ApiQuery.Contains("/picture"))
			{
				lastResponse = "Success Response:\n" + result.ToString();
			}
			else
			{
				this.lastResponseTexture = result.Texture;
				lastResponse = "Success Response:\n";
			}
		}
			
	}
}
