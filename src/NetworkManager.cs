/*
 * Runs web requests and asset-bundle downloads as coroutines on the master object and caches
 * bundle requests by URL. InitializeMasterChild creates reqDict and passes the initialization
 * chain on. Static helpers fetch the instance, build the URL with GetConnectURL and hand a
 * URLRequest to a coroutine. Bundle requests stay in reqDict, so later calls for the same URL
 * either reuse the finished www or wait on the running one. Plain Connect requests are not cached,
 * and their www is disposed after the callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkManager : MasterChildBase {

    public delegate void OnError();
    public delegate void OnSuccess(WWW www);
    public delegate void BundleAction(AssetBundle b);

    /// <summary>
    /// Keyed by connectURL; it holds bundle requests until Unload clears it.
    /// </summary>
    public Dictionary<string, URLRequest> reqDict;

    public override void InitializeMasterChild() {
        Debug.Log("Initialize NetworkManager");
        reqDict = new Dictionary<string, URLRequest>();

        OnEndOfInitializeMasterChild();
    }

    // メソッド
    // シンプルな通信
    public static void Connect(string url, Dictionary<string, string> query, OnError netError, OnSuccess success) {
		// Not cached: _Connect disposes the www after the callbacks, so success must read it
		// before returning.
		string connectURL = GetConnectURL(url, query);
		URLRequest req = new URLRequest(connectURL, netError, success);
        GetInstance<NetworkManager>().Connect(req);
	}

	// Bundle取得
	public static void GetAssetBundle(string url, OnError error = null, OnSuccess success = null) {
        // WWWを作る
        string connectURL = GetConnectURL(url, null);
        // This also works when error is null, since combining a delegate with null yields just the
        // new handler.
        error += () => Debug.Log("bundle load error");
        URLRequest req;

        // With no query, the connect URL equals url, so the raw url matches the reqDict key.
        if (GetInstance<NetworkManager>().IsContainsURL(url)) {
            if (GetInstance<NetworkManager>().IsCompleteDoneURL(url)) {
                Debug.Log("FindCache");
                req = GetInstance<NetworkManager>().GetCache(url);
                if (success != null) success(req.www);
                return;
            } else {
                Debug.Log("Now Downloading");
                // The caller waits on the request already downloading instead of starting a
                // second.
                req = GetInstance<NetworkManager>().GetCache(url);
                GetInstance<NetworkManager>().WaitForDownloadDone(req, error, success);
                return;
            }
        }
        Debug.Log("Connect");
        req = new URLRequest(connectURL, error, success);
        // DownloadAssetBundle caches the request before starting it, so a second call in the same
        // frame takes the waiting branch instead of downloading twice.
        GetInstance<NetworkManager>().DownloadAssetBundle(req);
	}

    /// <summary>
    /// Passes the callback only the bundle; on error the only effect is the log line.
    /// </summary>
    public static void GetAssetBundle(string url, BundleAction b) {
        GetAssetBundle(
            url,
            null,
            (www) => {
                b(www.assetBundle);
            }
        );
    }

	public static void CacheBundle(URLRequest request) {
        GetInstance<NetworkManager>().Cache(request);
	}

	public static void UnloadBundles() {
        GetInstance<NetworkManager>().Unload();
	}

    public void Connect(URLRequest req) {
        StartCoroutine(req._Connect());
    }

	/// <summary>
	/// StartCoroutine runs _DownloadAssetBundle up to its first yield, so req.www exists as soon as
	/// this returns and waiters can poll it.
	/// </summary>
	public void DownloadAssetBundle(URLRequest req) {
        Cache(req);
        StartCoroutine(req._DownloadAssetBundle());
	}

	public void WaitForDownloadDone(URLRequest req, OnError err, OnSuccess suc) {
        StartCoroutine(_WaitForDownload(req, err, suc));
	}

	/// <summary>
	/// Polls once per frame, then calls ExecAction with unload false so the shared www stays usable
	/// for the cache and other callers. A failed download leaves isDone false and stays in reqDict,
	/// so later calls also take this path and get the error.
	/// </summary>
	public IEnumerator _WaitForDownload(URLRequest req, OnError err, OnSuccess suc) {
		// Wait until req is done
		while (!req.www.isDone) {
			yield return null;
		}
		req.ExecAction(err, suc, false);
	}

	/// <summary>
	/// A newer request for the same URL replaces the older entry.
	/// </summary>
	public void Cache(URLRequest request) {
        if (reqDict.ContainsKey (request.connectURL)) {
            reqDict [request.connectURL] = request;
		} else {
            reqDict.Add (request.connectURL, request);
		}
	}

	public void Unload() {
        foreach (var req in reqDict) {
			// Unloads every cached bundle together with the objects loaded from it; the entries are
			// dropped after, so the next request for a url downloads it again.
			req.Value.www.assetBundle.Unload (true);
		}
		reqDict.Clear ();
	}

	public bool IsContainsURL(string url) {
		if (reqDict.ContainsKey (url)) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// isDone is set only by a successful ExecAction.
	/// </summary>
	public bool IsCompleteDoneURL(string url) {
        if (reqDict.ContainsKey(url) && reqDict[url].isDone) {
			return true;
		} else {
			return false;
		}
	}

	public URLRequest GetCache(string url) {
        if (reqDict.ContainsKey(url)) {
            return reqDict[url];
        } else {
            return null;
        }
	}

	/// <summary>
	/// Example: url "u" with {"id": "5", "tag[]": "a,b"} gives
	/// "u?id=5&amp;tag[]=a&amp;tag[]=b&amp;", in key enumeration order and with the trailing &amp;
	/// kept. A null or empty query returns url unchanged.
	/// </summary>
	public static string GetConnectURL (string url, Dictionary<string,string> query) {

		// クエリがあったら付加し、<string, string[]> で指定されていたら、,で結合
		string q = string.Empty;
		if (query != null&&query.Count>0) {
			q += "?";
			foreach (string key in query.Keys) {
				if (key.Contains("[]")) {
					string[] param = query[key].Split(new char[] {','});
					for(int i = 0; i < param.Length; i ++) {
                        q += key + "=" + param[i] + "&";
					}
				}else {
                    q += key + "=" + query[key] + "&";
				}
			}
		}
		return url + q;
	}

}
