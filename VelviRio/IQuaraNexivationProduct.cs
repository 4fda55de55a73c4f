/*
 * One installed product as activation sees it: its ids and licence number, the access and error
 * codes from the server, and an activation address that can be overridden.
 */
namespace VelviRio
{
	public interface IQuaraNexivationProduct
	{
		string InstallCode
		{
			get;
		}
		string LicNumber
		{
			get;
		}
		string Name
		{
			get;
		}
		
		string ProductID
		{
			get;
		}

		string AccessCode
		{
			get;
		}
		
		string Error
		{
			get;
		}

		string ActivationURL
		{
			get;		
			set;		
		}
	}
}
