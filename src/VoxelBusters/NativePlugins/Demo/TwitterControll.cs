using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	/// <summary>
	/// Holds a single pending message, texture and callback pair, so each new request replaces the
	/// earlier one.
	/// </summary>
	public class TwitterControll : MonoBehaviour {
		
		public delegate void OnTwitterSuccess();
		public delegate void OnTwitterFailed();
		
		string message;
		Texture2D texture;
		
		OnTwitterSuccess onTwitterSuccess;
		OnTwitterFailed onTwitterFailed;
		
		// Use this for initialization
		void Start () {
			Init();
		}
		public void Init(){
			NPBinding.Twitter.Initialise();
		}
		public void AutomaticSendMessage(string msg, OnTwitterSuccess success,OnTwitterFailed fail = null){
			
			onTwitterSuccess = success;
			// fail defaults to null, so a dismissal that is not DONE then calls nothing.
			onTwitterFailed = fail;
			
			message = msg;
			
			//check Login
			if(isLoggedIn())
			{
				//show tweet compose view
				ShowTweetComposerWithMessage(message);
			}
			else 
			{
				//Request login
				Login();
			}

		}
		public void AutomaticSendMessageAndPicture(string msg,Texture2D tex, OnTwitterSuccess success,OnTwitterFailed fail = null){
			onTwitterSuccess = success;
			onTwitterFailed = fail;
			
			//data copy
			message = msg;
			texture = tex;
			//check Login
			if(isLoggedIn())
			{
				//show tweet compose view
				ShowTweetComposerWithMessageAndPicture(message,texture);
			}
			else 
			{
				//Request login
				Login();
			}
		}
		public void AutomaticSendMessageAndSS(string msg,OnTwitterSuccess success,OnTwitterFailed fail = null){
			onTwitterSuccess = success;
			onTwitterFailed = fail;
			
			//data copy
			message = msg;
			
			//check Login
			if(isLoggedIn())
			{
				//show tweet compose view
				ShowTweetComposerWithMessageAndSS(message);
			}
			else 
			{
				//Request login
				Login();
			}
		}
		#region API Methods
		/// <summary>
		/// A generic login method.
		/// </summary>
		public void Login()
		{
			// The composer opens from LoginFinished only after login succeeds. A failed login
			// calls neither callback.
			NPBinding.Twitter.Login(LoginFinished);
		}
		
		/// <summary>
		/// A call back received when login procedure is finished.
		/// </summary>
		/// <param name="_session">Session.</param>
		/// <param name="_error">Error.</param>
		private void LoginFinished(TwitterSession _session, string _error)
		{
			if(string.IsNullOrEmpty(_error))
			{
				Debug.Log("Successfully logged-in"); 

				//send tweet
				ShowTweetComposerWithMessageAndPicture(message,texture);
			}
			else
			{
				Debug.Log("Failed to login");				
			}
		}
		
		/// <summary>
		/// Validates whether user is logged or not.
		/// </summary>
		/// <returns><c>true</c>, if logged in, <c>false</c> otherwise.</returns>
		public bool isLoggedIn()
		{		
			return NPBinding.Twitter.IsLoggedIn();
		}
		
		public void ShowTweetComposerWithMessage(string msg)
		{
			NPBinding.Twitter.ShowTweetComposerWithMessage(msg, DismissedTweetComposer);
		}
		public void ShowTweetComposerWithMessageAndPicture(string msg,Texture2D tex)
		{
			NPBinding.Twitter.ShowTweetComposerWithImage(msg, tex, DismissedTweetComposer);
		}
		public void ShowTweetComposerWithMessageAndSS(string msg)
		{
			NPBinding.Twitter.ShowTweetComposerWithScreenshot(msg, DismissedTweetComposer);
		}
		
		private void DismissedTweetComposer(eTwitterComposerResult _result = default(eTwitterComposerResult))
		{
			// Only DONE counts as success. Every other result goes to the failure callback.
			if(_result == eTwitterComposerResult.DONE){
				if(onTwitterSuccess!=null){
					onTwitterSuccess();
					
					//re init
					onTwitterSuccess = null;
				}
			}else{
				if(onTwitterFailed!=null){
					onTwitterFailed();
					
					//re init
					onTwitterFailed = null;
				}
			}
		}		
		#endregion
	}
}
