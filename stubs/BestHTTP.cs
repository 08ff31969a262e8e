// Stand-in for BestHTTP: a request goes out through .NET's HttpClient in the background, and its callback
// runs on the next frame, as on Unity's main thread; the response is null when the connection fails.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace BestHTTP
{
	/// <summary>
	/// BestHTTP's enum has more methods, Put and Delete among them.
	/// </summary>
	public enum HTTPMethods { Get, Head, Post }

	public class HTTPRequest
	{
		static readonly HttpClient client = new HttpClient();
		readonly Action<HTTPRequest, HTTPResponse> callback;
		readonly Dictionary<string, string> fields = new Dictionary<string, string>();

		public HTTPMethods Method = HTTPMethods.Get;
		public byte[] RawData;

		public HTTPRequest(Uri uri, Action<HTTPRequest, HTTPResponse> callback)
		{
			Uri = uri;
			this.callback = callback;
		}

		public Uri Uri { get; private set; }

		/// <summary>
		/// A repeated field name overwrites the earlier value here; BestHTTP keeps both fields.
		/// </summary>
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }

		public void Send()
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(Method.ToString().ToUpper()), Uri);
			if (Method == HTTPMethods.Post)
				message.Content = RawData != null ? new ByteArrayContent(RawData) : new FormUrlEncodedContent(fields);
			EngineHost.RunInBackground(() =>
			{
				HTTPResponse response = null;
				try
				{
					HttpResponseMessage answer = client.Send(message);
					response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, answer.Content.ReadAsStringAsync().Result);
				}
				catch (Exception)
				{
				}
				return () => callback(this, response);
			});
		}
	}

	public class HTTPResponse
	{
		public HTTPResponse(int statusCode, string message, string dataAsText)
		{
			StatusCode = statusCode;
			Message = message;
			DataAsText = dataAsText;
		}

		public int StatusCode { get; private set; }
		public string Message { get; private set; }
		public string DataAsText { get; private set; }
		public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
	}
}

namespace BestHTTP.Extensions
{
	public static class Extensions
	{
		public static string CalculateMD5Hash(this string input) { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLower(); }
	}
}
