/*
 * Coordinates activation. GetActivationProducts reads the installed products, GetExtendedInfo and
 * CheckConnection download the field description, and ActivateProduct sends a product's ids with
 * the changed field values and stores the returned access code on the product. Each network call
 * creates a new ServiceProxy and copies this object's proxy settings into it. All calls except
 * CheckConnection also copy the language, so set these before calling. ActivateProduct casts its
 * arguments to PromtProduct and ExtendedInfo, so it needs the objects this class hands out.
 */
using System;

namespace VelviRio
{
	public class QuaraNexivation:IQuaraNexivation
	{
		#region Interface implementation

		
		public string LangID 
		{
			get
			{
				return strLangID;
			}
			set
			{
				strLangID = value;
			}
		}
		
		public string ProxyUser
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
		
		public string ProxyPassword 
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
		
		
		public string ProxyServer
		{
			get
			{
				return strProxyServer;
				
			}
			set
			{
				strProxyServer = value;
			}
		}

		
		/// <summary>
		/// Returns null, not an empty list, when the product session cannot be read.
		/// </summary>
		public IQuaraNexivationProducts GetActivationProducts(string strClient)
		{
			QuaraNexivationProducts prods = new QuaraNexivationProducts();
			if(!prods.LoadRegistrationInfo(strClient)) 
				return null;

			return prods;
		}
		
		/// <summary>
		/// An empty address falls back to the built-in one. If the download fails, SetXMLData gets
		/// empty text and returns false, and the proxy's exception is attached so ErrorString can
		/// report it. The object is returned either way.
		/// </summary>
		public IExtendedInfo GetExtendedInfo(string strURL)
		{
			ServiceProxy proxy = new ServiceProxy();
			proxy.Proxy = strProxyServer;
			proxy.ProxyUser= strProxyUser;
			proxy.ProxyPassword = strProxyPassword;
			proxy.Culture = strLangID;
			if(strURL.Length == 0)
				proxy.ExtendedURI = strExInfoURI;
			else
				proxy.ExtendedURI = strURL;

			// A placeholder exception is passed in so ex is never null. GetServerData replaces it
			// only when the request fails.
			Exception ex = new Exception();
			string strInfo = proxy.GetExtendedInfo(ref ex);
			ExtendedInfo inf = new ExtendedInfo();
			if(!inf.SetXMLData(strInfo))
			{
				inf.SetError(ex);
				return inf;
			}
			
			return inf;
		}
		
		public bool  ActivateProduct(IQuaraNexivationProduct prod, IExtendedInfo exInfo)
		{
			ServiceProxy proxy = new ServiceProxy();
			proxy.Proxy = strProxyServer;
			proxy.ProxyUser= strProxyUser;
			proxy.ProxyPassword = strProxyPassword;
			proxy.Culture = strLangID;

			if(prod.ActivationURL.Length == 0)
				proxy.ActivationURI = strActivationURI;
			else
				proxy.ActivationURI = prod.ActivationURL;

			// Throws InvalidCastException if exInfo did not come from GetExtendedInfo.
			ExtendedInfo extendedInfo = (ExtendedInfo)exInfo;
			
			string strInfo = proxy.Activate(prod.ProductID, prod.InstallCode, prod.LicNumber, extendedInfo.GetPairs());
			// An empty reply means the request failed. The product's access code and error are
			// then left unchanged.
			if(strInfo.Length == 0)
				return false;

			XMLProductInfo info = new XMLProductInfo();
			info.SetXMLData(strInfo);
			PromtProduct ppr = (PromtProduct)prod;
			ppr.SetAC(info.AccessCode);
			// The error value, or the server's message for it, is stored on the product even when
			// it is the success value "0".
			ppr.SetError(info.Error);
			// Any value other than "0" counts as failure, including the empty value left when the
			// reply has no error_code attribute.
			if(info.Error != "0")
				return false;

			return true;
		}
		
		/// <summary>
		/// Probes the extended-info address. The language is not copied here, so the proxy uses its
		/// own default culture.
		/// </summary>
		public IConnectionState  CheckConnection()
		{
			ServiceProxy proxy = new ServiceProxy();
			proxy.ExtendedURI = strExInfoURI;
			proxy.Proxy = strProxyServer;
			proxy.ProxyUser= strProxyUser;
			proxy.ProxyPassword = strProxyPassword;
			
			Exception ex = new Exception();
			string strInfo = proxy.GetExtendedInfo(ref ex);
			PromtConnectionState cs = new PromtConnectionState();
			// When a proxy answers HTTP 407 (proxy authentication required), the exception text
			// contains "(407)" and both flags are set. After a successful request the placeholder
			// exception holds no such marker.
			int iPos = ex.ToString().IndexOf("(407)");
			
			if(iPos > 0)
			{
				cs.m_bNeedProxy = true;
				cs.m_bNeedAuthorization = true;
			}
			
			// Only a failed download, which returns empty text, records an error message.
			if(strInfo.Length == 0)
				cs.m_strError = ex.Message;
			
			return cs;
		}
		
		#endregion
		
		public void Test()
		{
		}
		
		#region Attributes
		private string strActivationURI = "http://activation.example/activation/get_acode.php";
		private string strExInfoURI		= "http://activation.example/activation/init.php";
		private string strLangID		= "en";
		private string strProxyUser		= "";
		private string strProxyPassword	= "";
		private string strProxyServer	= "";
		
		#endregion
		
	}
}
