/*
 * Public entry to activation. It lists the products that need activation for a client, fetches
 * extra user fields, activates a product with them and checks connectivity. All of this uses the
 * language and proxy settings held here.
 */
namespace VelviRio
{
	public interface IQuaraNexivation
	{
		bool ActivateProduct(IQuaraNexivationProduct prod, IExtendedInfo exInfo);
		IQuaraNexivationProducts GetActivationProducts(string strClient);
		IExtendedInfo GetExtendedInfo(string strURL);
		string LangID
		{
			get; set;
		}
		IConnectionState CheckConnection();
		string ProxyUser
		{
			get; set;
		}
		string ProxyPassword
		{
			get; set;
		}
		
		string ProxyServer
		{
			get; set;
		}
		
	}
}
