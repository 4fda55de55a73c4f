/*
 * Turns the server's extended-info XML into a list of ExInfo fields and exposes them through
 * IExtendedInfo. SetXMLData must run before UserInfoCount, GetUserInfo or GetPairs, because it
 * creates the list. SetError stores the exception that ErrorString reports when the download
 * failed. GetPairs collects the fields the user changed as id/value pairs for the activation
 * query.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;

namespace VelviRio
{	
	internal class ExtendedInfo:IExtendedInfo
	{
		public ExtendedInfo()
		{
		}
		/// <summary>
		/// An empty string means no data arrived, so it returns false and leaves the list alone.
		/// Otherwise every info element under page/user is parsed in document order.
		/// </summary>
		internal bool SetXMLData(string strXML)
		{
			if(strXML.Length == 0)
				return false;

			XmlDocument doc = new XmlDocument();
			// With no resolver, the parser fetches no external resources, such as DTDs, while
			// loading the server's text.
			doc.XmlResolver = null;
			doc.LoadXml(strXML);

			XmlNodeList nodes;
			XmlNode node;
			XmlNode root = null;

			nodes = doc.GetElementsByTagName(c_strRoot);
			root = nodes[0];

			node = root.Attributes.GetNamedItem(c_strRootLang);
			if(node != null)
				strLangID = node.InnerText;

			XmlNodeList info = doc.SelectNodes("page/user/info");
			arrInfo = new ArrayList();
			for(int i=0; i < info.Count; i++)
			{
				ExInfo inf = new ExInfo();
				inf.FromXMLNode(info.Item(i));
				arrInfo.Add(inf);
				
			}

			return true;		
		}
		
		internal void SetError(Exception ex)
		{
			m_ex = ex;
		}
		
		public int UserInfoCount 
		{
			get
			{
				return arrInfo.Count;
			}
		}
		
		public IUserInfo GetUserInfo(int iIndex)
		{
			return (IUserInfo)arrInfo[iIndex];
		}
		
		/// <summary>
		/// Fields that were never set are left out. If two fields share an id, NameValueCollection
		/// keeps them under one key with comma-joined values.
		/// </summary>
		internal NameValueCollection GetPairs()
		{
			NameValueCollection pairs = new NameValueCollection();
			for(int i=0; i<arrInfo.Count;i++)
			{
				if(((ExInfo)(arrInfo[i])).Changed)
					pairs.Add(GetUserInfo(i).ID, GetUserInfo(i).Value);
			}
			return pairs;
		}
		
		public string ErrorString 
		{
			get
			{
				// With no stored error, this returns an empty string, not null.
				if(m_ex == null)
					return "";
				return m_ex.Message;
			}
		}
		
		public int ErrorCode
		{
			get
			{
				if(m_ex == null)
					return 0;
				return 0;
			}
		}
		
		#region Attributes
		private string strLangID = "en";
		
		ArrayList arrInfo;
		
		Exception m_ex = null;
		private const string c_strRoot = "page";
		private const string c_strRootLang = "lang";
		private const string c_strErrors = "errors";
		private const string c_strError = "error";
		private const string c_strErrorCode = "code";
		private const string c_strUser = "user";
		private const string c_strInfo = "info";
		#endregion
	}
}
