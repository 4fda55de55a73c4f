/*
 * Wraps one installed product read from the COM product session. LoadInfo copies its name, ids,
 * licence number, activation address and trial state. IsActivationNeed uses that trial state to
 * decide whether the product is listed. After activation, QuaraNexivation stores the returned
 * access code and error through SetAC and SetError.
 */
using System;
using PROMTPROLib;

namespace VelviRio
{
	public class PromtProduct:IQuaraNexivationProduct
	{
		/// <summary>
		/// An exception from any COM call makes it return false. Fields assigned before the failure
		/// keep their new values, and the rest keep their defaults.
		/// </summary>
		internal bool LoadInfo(PromtProduct2Class prod)
		{
				
			
			try
			{
			strName= prod.Name;
			strProdID=prod.PI;
			strLicNumber=prod.SerialNumber;
			strInstallCode=prod.ID;
			strActivationURL = prod.get_Value("ActivationURL");
			object ExpDate = null;
			// GetTryPack fills tryPackState by reference. It also returns an expiry date, which is
			// not kept.
			prod.GetTryPack(ref tryPackState, ref ExpDate);
			}
			catch(System.Exception ex)
			{
				return false;
			}
			return true;
		}
		
		public string Name
		{
			get
			{
				return strName;
			}
		}
		
		public string ProductID
		{
			get
			{
				return strProdID;
			}
		}
		
		public string LicNumber
		{
			get
			{
				return strLicNumber;
			}
		}
		
		
		public string InstallCode
		{
			get
			{
				return strInstallCode;
			}
		}
		
		public string AccessCode
		{
			get
			{
				return strAccessCode;
			}
		}
		
		internal void SetError(string str)
		{
			strError = str;
		}
		
		public string Error
		{
			get
			{
				return strError;
			}
		}

		public string ActivationURL
		{
			get
			{
				return strActivationURL;
			}
			set 
			{
				strActivationURL = value;
			}
		}
		
		
		internal void SetAC(string strAC)
		{
			strAccessCode = strAC;
		}
		
		internal string GetAC()
		{
			return AccessCode;
		}

		/// <summary>
		/// Only the two expired trial states count as needing activation. Every other state returns
		/// false.
		/// </summary>
		internal bool IsActivationNeed()
		{
			if (tryPackState == tagTRYPACKSTATE.TRY_PACK_EXPIRED2 || tryPackState == tagTRYPACKSTATE.TRY_PACK_EXPIRED3)
				return true;
			return false;
		}

		private tagTRYPACKSTATE tryPackState;

		#region Attributes

		private string strName = "";
		private string strProdID = "";
		private string strLicNumber = "";
		private string strInstallCode = "";
		private string strAccessCode = "";
		/// <summary>
		/// Starts as "0", the same text that QuaraNexivation treats as success after activation.
		/// </summary>
		private string strError = "0";
		private string strActivationURL = "";

		#endregion
		
	}
}
