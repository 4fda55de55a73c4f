/*
 * Zero-based, read-only list of the installed products that were found to need activation.
 */
namespace VelviRio
{
	public interface IQuaraNexivationProducts
	{
		IQuaraNexivationProduct GetProduct(int iIndex);
		int ProductsCount
		{
			get;
		}
	}
}
