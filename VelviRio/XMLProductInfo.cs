/*
 * Parses the activation server's reply into a product id, licence, install code, access code and
 * error value. SetXMLData reads the error_code attribute of page/activation first. On a non-zero
 * code it looks up the matching page/errors/error element, uses that text as the error, and reads
 * no other fields. The properties then expose the parsed values.
 */
using System.Xml;

namespace VelviRio
{
	internal class XMLProductInfo
	{
		#region Variables

		private string strProdID = "";
		private string strInstallCode = "";
		private string strLicNumber = "";
		private string strAccessCode = "";
		private string strError = "";
		private string strName;
		
		private const string c_strRoot = "page";
		private const string c_strRootLang = "lang";
		private const string c_strErrors = "errors";
		private const string c_strError = "error";
		private const string c_strErrorCode = "code";
		private const string c_strActivationRoot = "activation";
		private const string c_strActivationError = "error_code";
		private const string c_strProdID = "product_id";
		private const string c_strSerial = "license";
		private const string c_strInstallCode = "i_code";
		private const string c_strActivationCode = "a_code";
		#endregion
		
		/// <summary>
		/// LoadXml throws XmlException if the text is not well-formed. Every path that finishes
		/// returns true.
		/// </summary>
		internal bool SetXMLData(string strXML)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, the parser fetches no external resources while it parses.
			doc.XmlResolver = null;
			doc.LoadXml(strXML);
		
			XmlNodeList nodes;
			XmlNode node;
			XmlNode root = null;
			XmlNode subNode;

			nodes = doc.GetElementsByTagName(c_strRoot);
			root = nodes[0];

			node = root.Attributes.GetNamedItem(c_strRootLang);

			// A missing activation element or attribute leaves strError empty. That skips the
			// message lookup and lets the product fields below be read.
			subNode = doc.SelectSingleNode(c_strRoot + "/" + c_strActivationRoot);
			if(subNode != null)
			{
				node =  subNode.Attributes.GetNamedItem(c_strActivationError);
				if(node != null)
					strError = node.InnerText;
			}
			
			// Example: error_code "5" with an error element whose code is "5" sets Error to that
			// element's text. If no element matches, Error stays "5". Either way the product
			// fields are not read.
			if((strError.Length > 0) && (strError != "0"))
			{
				nodes = doc.SelectNodes(c_strRoot + "/" + c_strErrors + "/" + c_strError);
				for(int i=0; i< nodes.Count; i++)
				{
					node = nodes.Item(i).Attributes.GetNamedItem(c_strErrorCode);
					if(strError == node.InnerText)
					{	
						strError = nodes.Item(i).InnerText;
						return true;
					}
				}
				return true;

			}

			// Reached only for error "0" or an empty error. Each missing element leaves its value
			// empty.
			subNode = doc.SelectSingleNode(c_strRoot + "/" + c_strActivationRoot + "/" + c_strProdID);
			if(subNode != null)
				strProdID = subNode.InnerText;
			
			subNode = doc.SelectSingleNode(c_strRoot + "/" + c_strActivationRoot + "/" + c_strSerial);
			if(subNode != null)
				strLicNumber = subNode.InnerText;
			
			subNode = doc.SelectSingleNode(c_strRoot + "/" + c_strActivationRoot + "/" + c_strInstallCode);
			if(subNode != null)
				strInstallCode = subNode.InnerText;
			subNode = doc.SelectSingleNode(c_strRoot + "/" + c_strActivationRoot + "/" + c_strActivationCode);
			if(subNode != null)
				strAccessCode = subNode.InnerText;

			return true;
		}
		
		internal string GetXMLData()
		{
			return "";
		}
		internal string ProdID
		{
			set
			{
				strProdID = value;
			}
			get
			{
				return strProdID;
			}
		}
		
		internal string InstallCode
		{
			set
			{
				strInstallCode = value;
			}
			get
			{
				return strInstallCode;
			}
		}
		
		internal string LicNumber
		{
			set
			{
				strLicNumber = value;
			}
			get
			{
				return strLicNumber;
			}
		}
		
		internal string Error
		{
			get
			{
				return strError;
			}
		}
		
		internal string AccessCode
		{
			set
			{
				strAccessCode = value;
			}
			get
			{
				return strAccessCode;
			}
		}		
		
		internal bool CheckProduct()
		{
			return true;
		}
	}
}
