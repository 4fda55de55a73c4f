/*
 * Plain result object for CheckConnection. QuaraNexivation sets its internal fields and callers
 * read them. The defaults mean no proxy is needed and there is no error.
 */
namespace VelviRio
{
	public class PromtConnectionState: IConnectionState
	{
		public bool NeedProxy 
		{
			get
			{
				return m_bNeedProxy;
			}
		}
		
		public bool NeedAuthorization
		{
			get
			{
				return m_bNeedAuthorization;
			}
		}
		public string ConnectionError
		{
			get
			{
				return m_strError;
			}
		}
		internal bool m_bNeedProxy = false;
		internal bool m_bNeedAuthorization = false;
		internal string m_strError = "";
	}
}
