// Stand-in for Unity's WWW: a real HTTP GET of the url's path, sent not to its host but to the
// loopback base address in WWW_BASE_URL (http://127.0.0.1:8080 when unset). Any failure is its error.
using System;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public readonly string error;

		public WWW(string url)
		{
			var target = new Uri(new Uri(Environment.GetEnvironmentVariable("WWW_BASE_URL") ?? "http://127.0.0.1:8080"), new Uri(url).PathAndQuery);
			if (!target.IsLoopback)
			{
				error = "WWW_BASE_URL is not a loopback address";
				return;
			}
			try
			{
				using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
				using var response = client.GetAsync(target).Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		// The request is done and released in the constructor; nothing is left to free.
		public void Dispose() { }
	}
}
