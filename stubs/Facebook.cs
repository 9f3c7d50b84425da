// Stand-in for the Facebook SDK, a sign-in service that can't be reached here: only the members the scripts call.
// Calls answer at once; only a test's own call sets FB.UserCancels.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity {
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public interface IResult { string Error { get; } }
	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	record Result(string Error, string Text) : ILoginResult, IShareResult, IGraphResult {
		public Texture2D Texture => null;
		public override string ToString() => Text;
	}
	public enum ShareDialogMode { AUTOMATIC, WEB }
	public enum HttpMethod { POST }
	public class AccessToken { public static AccessToken CurrentAccessToken { get; internal set; } }

	public static class FB {
		public static bool UserCancels;
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
		public static class Mobile { public static ShareDialogMode ShareDialogMode { get; set; } }
		/// <summary>
		/// Sets IsInitialized at once and never calls onInitComplete or onHideUnity, whereas the
		/// SDK calls onInitComplete when initialisation finishes.
		/// </summary>
		public static void Init(Action onInitComplete, Action onHideUnity, string authResponse) => IsInitialized = true;
		public static void ActivateApp() => Debug.Log("FB.ActivateApp");
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
			// Ignores the permissions and shows no dialog, unlike the SDK; here only UserCancels
			// and Init decide the outcome.
			AccessToken.CurrentAccessToken = IsInitialized && !UserCancels ? new AccessToken() : null;
			callback(new Result(IsLoggedIn ? null : UserCancels ? "login cancelled" : "FB.Init has not been called", "logged in"));
		}
		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback) =>
			callback(new Result(IsInitialized ? null : "FB.Init has not been called", $"{contentURL} shared with the {Mobile.ShareDialogMode} dialog"));
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData) {
			if (IsLoggedIn) Debug.Log($"FB.API {method} {query}: " + string.Join(", ", formData.binaryData.Select(d => $"{d.fieldName} {d.fileName} {d.contents.Length} bytes")));
			callback(new Result(IsLoggedIn ? null : "not logged in", $"{method} {query} done"));
		}
	}
}

namespace Facebook.Unity.Example {
	public abstract class MenuBase : MonoBehaviour {
		protected abstract bool ShowDialogModeSelector();
		protected abstract void GetGui();
		protected void HandleResult(IResult result) => Debug.Log(result.Error != null ? "Error Response:\n" + result.Error : "Success Response:\n" + result);
	}
}
