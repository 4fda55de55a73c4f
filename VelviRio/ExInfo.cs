/*
 * Holds one field the user may fill in, as described by an XML "info" element. Its id, label and
 * type come from attributes, and each child's "string" attribute adds an offered value, the first
 * of which becomes the default. Callers read the field and may set Value; that raises the Changed
 * flag, which marks the field for sending with an activation request.
 */
using System;
using System.Xml;

namespace VelviRio
{
	public class ExInfo:IUserInfo
	{
		/// <summary>
		/// Each call builds a new variant list, so repeated calls do not pile up values. A missing
		/// attribute leaves the field's earlier value in place. Always returns true.
		/// </summary>
		internal bool FromXMLNode(XmlNode node)
		{
			arrVal = new System.Collections.ArrayList();
			if(node.Attributes.GetNamedItem(c_strInfoID) != null)
				strID = node.Attributes.GetNamedItem(c_strInfoID).InnerText;

			if(node.Attributes.GetNamedItem(c_strInfoLabel) != null)
				strDescription = node.Attributes.GetNamedItem(c_strInfoLabel).InnerText;

			if(node.Attributes.GetNamedItem(c_strInfoType) != null)
				strType = node.Attributes.GetNamedItem(c_strInfoType).InnerText;

			XmlNodeList list = node.ChildNodes;
			// A child without a "string" attribute adds no variant, so ValueVariantsCount can be
			// lower than the number of child nodes.
			for(short i=0; i<list.Count;i++)
			{
				XmlNode value = list.Item(i);
				XmlNode nodeVal = value.Attributes.GetNamedItem(c_strInfoString);
				if(nodeVal != null)
				{	
					arrVal.Add(nodeVal.InnerText);
				}
			}
			if(arrVal.Count > 0)
				strDefValue = (string)arrVal[0];

			return true;
			
		}

		public string ID
		{
			get
			{
				return strID;
			}
		}

		public string Description
		{
			get
			{
				return strDescription;
			}
		}

		public string Value
		{
			get
			{
				return strDefValue;
			}
			set
			{
				strDefValue = value;
				bChanged = true;
			}
		}

		public string Type
		{
			get
			{
				return strType;
			}
		}

		public int ValueVariantsCount
		{
			get
			{
				return arrVal.Count;
			}
		}
		
		internal bool Changed
		{
			get
			{
				return bChanged;
			}
		}
		
		/// <summary>
		/// Throws ArgumentOutOfRangeException for an index outside 0..ValueVariantsCount-1.
		/// </summary>
		public string GetValueVariant(int iIndex)
		{
			return (string)(arrVal[iIndex]);
		}
		
		
		#region Attributes

		private string		strID = "";
		private string		strDescription = "";
		private string		strType = c_strInfoTypeString;
		private string		strDefValue = "";
		private System.Collections.ArrayList arrVal;
		private bool		bChanged = false;

		private const string c_strInfoID = "id";
		private const string c_strInfoLabel = "label";
		private const string c_strInfoVal = "val";
		private const string c_strInfoString = "string";
		private const string c_strInfoType = "type";
		private const string c_strInfoTypeString = "text";
		private const string c_strInfoTypePass = "pass";
		private const string c_strInfoTypeCombo = "select";
		#endregion
	}
}
