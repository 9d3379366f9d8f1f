// Stand-in for the game's API and ad server: serves the ad list, the ad icons and the ranking endpoint on loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class ApiServer
{
	public static List<string> RankingReceived = new List<string>();	// raw query strings sent to "ranking"
	private static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "ApiServerData");
	private static HttpListener s_Listener;
	private static string s_BaseUrl;

	// Listens on http://127.0.0.1:<free port>/ and returns that base URL.
	public static string Start()
	{
		if (s_Listener != null) return s_BaseUrl;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		s_BaseUrl = "http://127.0.0.1:" + port + "/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(s_BaseUrl);
		listener.Start();
		s_Listener = listener;
		new Thread(() => Serve(listener)) { IsBackground = true, Name = "ApiServer" }.Start();
		return s_BaseUrl;
	}

	public static void Stop()
	{
		if (s_Listener == null) return;
		s_Listener.Close();
		s_Listener = null;
	}

	private static void Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
			try { Answer(context); }
			catch (Exception e) when (e is HttpListenerException || e is IOException) { }
		}
	}

	private static void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath.TrimStart('/');
		string icon = path.StartsWith("icons/") ? path.Substring(6) : null;
		string type = "text/plain";
		byte[] body;
		if (path == "ads/recommendations")
		{
			body = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(DataFolder, "ads.json")).Replace("{base}", s_BaseUrl));
			type = "application/json";
		}
		else if (icon != null && icon.EndsWith(".png") && icon == Path.GetFileName(icon) && File.Exists(Path.Combine(DataFolder, "icons", icon)))
		{
			body = File.ReadAllBytes(Path.Combine(DataFolder, "icons", icon));
			type = "image/png";
		}
		else if (path == "ranking")
		{
			lock (RankingReceived) RankingReceived.Add(context.Request.Url.Query.TrimStart('?'));
			body = Encoding.UTF8.GetBytes("OK");
		}
		else
		{
			context.Response.StatusCode = 404;
			body = Encoding.UTF8.GetBytes("Not Found");
		}
		context.Response.ContentType = type;
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
