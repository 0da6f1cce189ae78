/*
 * Gives each test its own HTTP listener on a free local port, answered from a background thread,
 * plus a fresh game; tests then step frames until NetworkManager's callbacks fire. The server
 * counts requests and keeps the last decoded query, so tests can see what was actually sent.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>NetworkManager's calls against a listener of the test's own on 127.0.0.1.</summary>
public class NetworkTests : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string url;
	int gets;
	string lastQuery;

	public NetworkTests()
	{
		// Port 0 lets the system choose a free port, which is released again so the listener can
		// take it.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		Play.Fresh();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			// GetContext throws once Dispose closes the listener, which ends this thread.
			try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
			Interlocked.Increment(ref gets);
			lastQuery = WebUtility.UrlDecode(context.Request.Url.Query);
			// The delay keeps the first bundle request pending, so a second call for the same URL
			// arrives mid-download.
			Thread.Sleep(100);
			// Only /missing gets 404; every other path gets 200 and a body naming the path.
			context.Response.StatusCode = context.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
			byte[] body = Encoding.UTF8.GetBytes("body of " + context.Request.Url.AbsolutePath);
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }

	static void Until(Func<bool> done)
	{
		// Steps a frame up to 300 times, about 10 ms apart, and returns quietly if done never
		// holds, leaving the asserts to fail.
		for (int i = 0; i < 300 && !done(); i++)
		{
			Host.Step(Player.Frame);
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void ConnectGetsTheUrlWithItsQueryAndUnloadsAfter()
	{
		WWW got = null;
		NetworkManager.Connect(url + "data", new Dictionary<string, string> { { "id[]", "1,2" }, { "name", "x" } }, null, www => got = www);
		Until(() => got != null);
		Assert.Equal("body of /data", got.text);
		// The id[] value 1,2 becomes two id[] pairs, and each pair ends with &.
		Assert.Equal("?id[]=1&id[]=2&name=x&", lastQuery);
		// One more frame lets the manager unload the response's bundle after the callback.
		Host.Step(Player.Frame);
		Assert.False(got.assetBundle);
		bool failed = false;
		NetworkManager.Connect(url + "missing", null, () => failed = true, www => Assert.Fail("no success for a 404"));
		Until(() => failed);
		Assert.True(failed);
	}

	[Fact]
	public void ABundleIsDownloadedOnceAndAWaitingCallGetsTheSameOne()
	{
		List<AssetBundle> bundles = new List<AssetBundle>();
		// The second call comes while the first download is running and waits on it; the third
		// finds the cache, so one GET serves all three with the same bundle.
		NetworkManager.GetAssetBundle(url + "bundle", b => bundles.Add(b));
		NetworkManager.GetAssetBundle(url + "bundle", b => bundles.Add(b));
		Assert.Contains("Now Downloading", Play.Log.ToString());
		Until(() => bundles.Count == 2);
		NetworkManager.GetAssetBundle(url + "bundle", b => bundles.Add(b));
		Assert.Contains("FindCache", Play.Log.ToString());
		Assert.Equal(3, bundles.Count);
		Assert.Equal(1, gets);
		Assert.Same(bundles[0], bundles[1]);
		Assert.Same(bundles[0], bundles[2]);
		Assert.True(bundles[0]);
		// UnloadBundles destroys the cached bundle, so the next request downloads it again as a
		// second GET.
		NetworkManager.GetAssetBundle(url + "bundle");
		NetworkManager.UnloadBundles();
		Assert.False(bundles[0]);
		NetworkManager.GetAssetBundle(url + "bundle", b => bundles.Add(b));
		Until(() => bundles.Count == 4);
		Assert.Equal(2, gets);
		Assert.True(bundles[3]);
	}

	[Fact]
	public void TheQueryRepeatsABracketKeyForEachValue()
	{
		// A null or empty dictionary leaves the URL unchanged; only a key ending in [] splits its
		// value on commas.
		Assert.Equal("http://h/a", NetworkManager.GetConnectURL("http://h/a", null));
		Assert.Equal("http://h/a", NetworkManager.GetConnectURL("http://h/a", new Dictionary<string, string>()));
		Assert.Equal("http://h/a?id[]=1&id[]=2&", NetworkManager.GetConnectURL("http://h/a", new Dictionary<string, string> { { "id[]", "1,2" } }));
		Assert.Equal("http://h/a?k=1,2&", NetworkManager.GetConnectURL("http://h/a", new Dictionary<string, string> { { "k", "1,2" } }));
	}
}
