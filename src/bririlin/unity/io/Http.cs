using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using bririlin.unity.util;

namespace bririlin.unity.io
{
	/// <summary>
	/// HTTP client of the framework. Connect posts bytes to a URL (or gets the URL when there are
	/// none) and returns the reply body. A reply other than 200, or no reply at all, throws and
	/// leaves its code and text for GetErrorCode/GetErrorText/PopErrorText: the HTTP status and
	/// the reply body as UTF-8 text, or -1 and a fixed text when the server was not reached.
	/// With the environment variable GAME_SERVER_HOST set ("127.0.0.1:8480"), every request goes
	/// to that server instead, over plain HTTP, with the path, query and Host header of the URL the
	/// code gave; without it, requests go where the code says.
	/// </summary>
	public class Http
	{
		public const string SERVER_HOST_ENV = "GAME_SERVER_HOST";
		public const int TIMEOUT_MILLSECOND = 20 * 1000;

		/// <summary>
		/// Largest body sent in one request when splitting is asked for; a longer body goes as
		/// parts of this size, each posted with "split=index&amp;splits=count" added to the query,
		/// in order, and the reply to the last part is the result.
		/// </summary>
		public const int SPLIT_SIZE = 64 * 1024;

		private static readonly string serverHost_ = Environment.GetEnvironmentVariable(SERVER_HOST_ENV);
		private static readonly HttpClient client_ = new HttpClient(new SocketsHttpHandler
		{
			UseProxy = string.IsNullOrEmpty(serverHost_),
			AllowAutoRedirect = false
		})
		{
			Timeout = TimeSpan.FromMilliseconds(TIMEOUT_MILLSECOND)
		};

		private static string errorText_ = string.Empty;
		private static int errorCode_;

		public static byte[] Connect(string url, byte[] data, bool split)
		{
			errorText_ = string.Empty;
			errorCode_ = 0;
			if (data == null || !split || data.Length <= SPLIT_SIZE)
			{
				return Send(url, data);
			}
			int count = (data.Length + SPLIT_SIZE - 1) / SPLIT_SIZE;
			byte[] ret = null;
			for (int i = 0; i < count; i++)
			{
				int len = Math.Min(SPLIT_SIZE, data.Length - i * SPLIT_SIZE);
				byte[] part = new byte[len];
				Array.Copy(data, i * SPLIT_SIZE, part, 0, len);
				ret = Send(url + (url.IndexOf('?') < 0 ? "?" : "&") + "split=" + i + "&splits=" + count, part);
			}
			return ret;
		}

		/// <summary>
		/// Text of the last failure; empty when the last request succeeded.
		/// </summary>
		public static string GetErrorText()
		{
			return errorText_;
		}

		/// <summary>
		/// HTTP status of the last failure, -1 when no reply came, 0 when the last request
		/// succeeded.
		/// </summary>
		public static int GetErrorCode()
		{
			return errorCode_;
		}

		/// <summary>
		/// GetErrorText, then clears the error.
		/// </summary>
		public static string PopErrorText()
		{
			string text = errorText_;
			errorText_ = string.Empty;
			errorCode_ = 0;
			return text;
		}

		private static byte[] Send(string url, byte[] data)
		{
			HttpResponseMessage res;
			byte[] body;
			try
			{
				Uri uri = new Uri(url);
				Uri target = uri;
				if (!string.IsNullOrEmpty(serverHost_))
				{
					target = new Uri("http://" + serverHost_ + uri.PathAndQuery);
				}
				HttpRequestMessage req = new HttpRequestMessage(data != null ? HttpMethod.Post : HttpMethod.Get, target);
				req.Headers.Host = uri.Authority;
				if (data != null)
				{
					req.Content = new ByteArrayContent(data);
					req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
				}
				res = client_.Send(req);
				body = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				errorCode_ = -1;
				errorText_ = Language.LT("通信に失敗しました。");
				throw new Exception(errorText_ + " " + url, e);
			}
			int status = (int)res.StatusCode;
			if (status != 200)
			{
				errorCode_ = status;
				errorText_ = Encoding.UTF8.GetString(body);
				throw new Exception(errorText_.Length > 0 ? errorText_ : "HTTP " + status + " " + url);
			}
			return body;
		}
	}
}
