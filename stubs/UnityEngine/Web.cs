// Stand-in for Unity's web requests (UnityEngine.WWW, UnityEngine.Networking.UnityWebRequest): a
// real HTTP GET in the background through HttpClient. The proxy is read from http_proxy at each
// request, so a local server can answer for the hosts the game names.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequest
	{
		private volatile bool finished;
		public string url { get; private set; }
		public string error { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public bool isDone { get { return finished; } }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

		/// <summary>
		/// SendWebRequest returns nothing in this stub, whereas Unity's returns an async operation
		/// that can be yielded on; callers here can only poll isDone.
		/// </summary>
		public void SendWebRequest()
		{
			Interlocked.Increment(ref WWW.pending);
			Task.Run(async () =>
			{
				try
				{
					string proxy = Environment.GetEnvironmentVariable("http_proxy");
					var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
					// Requests here give up after ten seconds, whereas UnityWebRequest's timeout
					// defaults to 0, which means no limit.
					using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
					{
						HttpResponseMessage response = await client.GetAsync(url);
						downloadHandler.text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.GetBaseException().Message;
				}
				finally
				{
					finished = true;
					Interlocked.Decrement(ref WWW.pending);
				}
			});
		}
	}
}

namespace UnityEngine
{
	public class WWW
	{
		internal static int pending;
		private readonly UnityWebRequest request;

		public WWW(string url)
		{
			request = UnityWebRequest.Get(url);
			request.SendWebRequest();
		}

		public bool isDone { get { return request.isDone; } }
		public string error { get { return request.isDone ? request.error : null; } }
		public string text { get { return request.isDone ? request.downloadHandler.text : string.Empty; } }
	}
}
