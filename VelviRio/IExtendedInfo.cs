/*
 * Read-only, zero-based view of the user fields fetched from the server, plus the error text and
 * code of that fetch.
 */
namespace VelviRio
{
	public interface IExtendedInfo
	{
		IUserInfo GetUserInfo(int iIndex);
		int UserInfoCount
		{
			get;
		}
		string ErrorString 
		{
			get;
		}
		int ErrorCode
		{
			get;
		}
	}
}
