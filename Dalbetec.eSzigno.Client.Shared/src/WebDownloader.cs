/*
 * Configures a WebClient with a per-request timeout and with the HTTP proxy from the connection
 * settings. The proxy is applied only when proxy use is switched on and a host is given.
 */
using Dalbetec.eSzigno.Client.Shared.Settings;
using System;
using System.Net;

namespace Dalbetec.eSzigno.Client.Shared
{
	public class WebDownloader : WebClient
	{
		public int Timeout
		{
			get;
			set;
		}

		/// <summary>
		/// Timeout is in milliseconds, so the default is 60 seconds.
		/// </summary>
		public WebDownloader() : this(60 * 1000)
		{ }

		public WebDownloader(int timeout) : base()
		{
			Timeout = timeout;
			WebProxy myProxy = null;

			using (ConnectionSettings connectionSettings = new ConnectionSettings(true))
			{
				if (connectionSettings.HTTPUseProxy == true && !String.IsNullOrEmpty(connectionSettings.HTTPProxy))
				{
					myProxy = new WebProxy(connectionSettings.HTTPProxy, connectionSettings.HTTPProxyPort);
					myProxy.BypassProxyOnLocal = connectionSettings.HTTPBypassProxyForLan;

					if (!String.IsNullOrEmpty(connectionSettings.HTTPProxyUser))
					{
						myProxy.Credentials = new NetworkCredential(connectionSettings.HTTPProxyUser, connectionSettings.HTTPProxyPwd);
					}

					Proxy = myProxy;
				}
			}
		}

		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest wr = base.GetWebRequest(address);

			if (wr != null)
			{
				// Timeout is read for each request, so changing it later affects subsequent
				// downloads.
				wr.Timeout = Timeout;
			}

			return wr;
		}
	}
}
