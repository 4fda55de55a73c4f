/*
 * Sends the HTTP GET requests for activation and extended info. The URL builders append a query to
 * the configured base address. GetServerData sends the request through an explicit proxy or the
 * system default one and reads the reply as text. Callers set the addresses, proxy settings and
 * culture on a new instance before calling Activate or GetExtendedInfo. A failure comes back as an
 * empty string, with the exception returned through a ref parameter.
 */
using System;
using System.Net;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace VelviRio
{
	internal class ServiceProxy
	{
		internal string ActivationURI
		{
			get
			{
				return strActivateUri;
			}
			set
			{
				strActivateUri = value;
			}
		}
		
		internal string ExtendedURI
		{
			get
			{
				return strExtendedUri;
			}
			set
			{
				strExtendedUri = value;
			}
		}
		
		internal string Proxy
		{
			get
			{
				return strProxy;
			}
			set
			{
				strProxy = value;
			}
		}
		internal string ProxyUser
		{
			get
			{
				return strProxyUser;
			}
			set
			{
				strProxyUser = value;
			}
		}
		internal string ProxyPassword
		{
			get
			{
				return strProxyPassword;
			}
			set
			{
				strProxyPassword = value;
			}
		}

		internal int ProxyPort
		{
			get
			{
				return iProxyPort;
			}
			set
			{
				iProxyPort = value;
			}
		}
		
		internal string Culture
		{
			get
			{
				return strCulture;
			}
			set
			{
				strCulture = value;
			}
		}
			
		/// <summary>
		/// The exception from GetServerData is dropped here, so callers only see an empty string on
		/// failure.
		/// </summary>
		internal string Activate(string strProdID, string strInstallCode, string strLicNumber, NameValueCollection colExtension)
		{
			Exception ex = null;
			string strXML = GetServerData(GetActivateURL(strProdID, strLicNumber, strInstallCode, colExtension), ref ex);
			return strXML;
		}
		
		internal string GetExtendedInfo(ref Exception ex)
		{
			string strXML = GetServerData(GetExtendedInfoURL(), ref ex);
			return strXML;
		}
		
		/// <summary>
		/// Example: product id P1, licence L2, install code C3 and culture "en" append
		/// "?product_id=P1&amp;license=L2&amp;i_code=C3&amp;lang=en" to the base address. Then
		/// "&amp;id=value" is added for each extension pair, in collection order. Values are
		/// inserted verbatim.
		/// </summary>
		private string GetActivateURL(string strProdID, string strLicNumber, string strInstallCode, NameValueCollection colExtension)
		{
			string[] arr = new string[]{strProdID, strLicNumber, strInstallCode, strCulture};
			StringBuilder str = new StringBuilder(strActivateUri);
			
			// The format starts with "?", so the base address must not already carry a query.
			str.AppendFormat(c_strActivateFormat, arr);
			for(int i=0; i< colExtension.Count; i++)
				str.AppendFormat("&{0}={1}", colExtension.GetKey(i), colExtension.Get(i));
			
			return str.ToString();
		}
		
		private string GetExtendedInfoURL()
		{
			StringBuilder str = new StringBuilder(strExtendedUri);

			str.AppendFormat(c_strExtInfoFormat, strCulture);
			return str.ToString();
		}
						
		
		private string GetServerData(string strURL, ref Exception exError)
		{

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strURL);
			HttpWebResponse response = null;
			// These are the process's default credentials for the request itself, separate from
			// any proxy credentials set below.
			request.Credentials = CredentialCache.DefaultCredentials;
			// Timeout is in milliseconds, so 100 seconds.
			request.Timeout = 100000; 
			request.AllowAutoRedirect = false;
			
			// A non-empty proxy host selects an explicit proxy on iProxyPort, which is 3128 unless
			// changed, with credentials only if a user name is given. Otherwise the system default
			// proxy is used, with either the given user or the default network credentials.
			if(strProxy.Length >0)
			{
				WebProxy wProxy = new WebProxy(strProxy, iProxyPort);
				wProxy.BypassProxyOnLocal = false;
				wProxy.UseDefaultCredentials = false;
				if(strProxyUser.Length>0)
					wProxy.Credentials = new NetworkCredential(strProxyUser, strProxyPassword);
				request.Proxy=wProxy;
			}
			else
			{
				request.Proxy = WebRequest.DefaultWebProxy;
				if(strProxyUser.Length>0)
					request.Proxy.Credentials = new NetworkCredential(strProxyUser, strProxyPassword);
				else
					request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
			}

			// Any exception from sending the request is passed back through exError. Callers test
			// the empty result to detect failure.
			try
			{
				response = (HttpWebResponse)request.GetResponse();
				}
			catch(WebException ex)
			{
				exError = ex;
				return "";
			}
			catch(Exception ex)
			{
				exError = ex;
				return "";
			}

			Stream	stream = response.GetResponseStream();
			
			// The reply is decoded by culture: code page 1251 for "ru" and 1252 for anything else,
			// whatever charset the server declares.
			string strEncoding = "windows-1252";
			if(strCulture == "ru") strEncoding = "windows-1251";
			
			Encoding	encode = Encoding.GetEncoding(strEncoding);
			StreamReader reader = new StreamReader(stream, encode);
			string strXML = reader.ReadToEnd();
			response.Close();
			reader.Close();
	
			return strXML;
			
		}

		#region Attributes 
		private string strActivateUri = "";
		private string strExtendedUri = "";
		private string strProxy = "";
		private string strProxyUser = "";
		private string strProxyPassword = "";
		private int iProxyPort = 3128;
		private string strCulture = "en";
		private const string c_strActivateFormat = "?product_id={0}&license={1}&i_code={2}&lang={3}";
		private const string c_strExtInfoFormat = "?lang={0}";
		#endregion
	}
}
