/*
 * Result of a connection check: whether a proxy and proxy credentials are needed, and the error
 * text if the check failed.
 */
namespace VelviRio
{
	public interface IConnectionState
	{
		bool NeedProxy 
		{
			get;
		}
		
		bool NeedAuthorization
		{
			get;
		}
		string ConnectionError
		{
			get;
		}
	}
}
