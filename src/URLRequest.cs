/*
 * Holds one URL, its callbacks and the WWW that fetches it. NetworkManager starts its coroutines
 * and reads isDone and www from it.
 */
using UnityEngine;
using System.Collections;

public class URLRequest {
    
    public string connectURL;

    public NetworkManager.OnError onError;
    public NetworkManager.OnSuccess onSuccess;
    public bool isDone;

    public WWW www;

	// コンストラクタ
	public URLRequest(string _connectURL, NetworkManager.OnError networkError, NetworkManager.OnSuccess success) {
		connectURL = _connectURL;
		onError = networkError;
		onSuccess = success;
        isDone = false;		
	}

    // メソッド
	public IEnumerator _DownloadAssetBundle () {
        www = new WWW(connectURL);
        
		yield return www;
		ExecAction(onError, onSuccess, false);
		yield return 0;
	}

	public IEnumerator _Connect() {
        Debug.Log("TryConnectTo" + connectURL);
		www = new WWW(connectURL);
		yield return www;
		ExecAction(onError, onSuccess);
		yield return 0;
	}

	/// <summary>
	/// isDone turns true only on success, before the success callback runs, and stays false on
	/// error. With unload true, the www is disposed after the callbacks.
	/// </summary>
	public void ExecAction (NetworkManager.OnError err, NetworkManager.OnSuccess suc, bool unload = true){
        if (www.error != null) {
            Debug.Log("WWW Error => " + www.url + " " + www.error);
            if (err != null) {
                err();
            }
        } else {
            isDone = true;
            if (suc != null) {
                suc(www);
            }
        }
        if (unload) {
            Unload();
        }
	}

	public void Unload(bool all = false) {
		if (www.assetBundle) {
			www.assetBundle.Unload (all);
		}
		www.Dispose ();
	}

}
