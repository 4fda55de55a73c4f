/*
 * Builds the list of installed products that need activation by opening the COM product session
 * and walking each product and its clients. LoadRegistrationInfo must succeed before ProductsCount
 * or GetProduct is used, because it creates the list. The session object is released on both
 * success and failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using PROMTPROLib;

namespace VelviRio
{
	public class QuaraNexivationProducts:IQuaraNexivationProducts
	{
		private ArrayList arrProd;

		/// <summary>
		/// An empty client name matches any client. The client loop stops at the first match, so
		/// each product is checked at most once and added only if its trial state needs activation.
		/// Example: a product with clients A and B and strClient "B" misses at j=0 and matches at
		/// j=1, so it is loaded, then added if expired.
		/// </summary>
		internal bool LoadRegistrationInfo(string strClient)
		{
			PromtProductSession2Class prodSession = null;
			try
			{
				prodSession = new PromtProductSession2Class();
				prodSession.Open();
				
				arrProd = new ArrayList();
				
				for(short i=0; i<prodSession.Products.CountProducts;i++)
				{
					PromtProduct2Class prod = (PromtProduct2Class)(prodSession.Products.get_PromtProductByIndex((int)i));
					for(short j=0; j < prod.PromtProductClients.CountClients;j++)
					{
						PromtProductClient2Class client = (PromtProductClient2Class)(prod.PromtProductClients.get_PromtProductClient((int)j));
						if((strClient.Length == 0)||(client.Name == strClient))
						{
							PromtProduct pprod = new PromtProduct();
							pprod.LoadInfo(prod);
							if(!pprod.IsActivationNeed())
								break;
							arrProd.Add(pprod);
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				// On failure the session is released and false is returned. A partly filled list
				// stays in place.
				if(prodSession != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(prodSession);
				return false;
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(prodSession);
			return true;
		}

		public int ProductsCount
		{
			get
			{
				return arrProd.Count;
			}
		}
		public IQuaraNexivationProduct GetProduct(int iIndex)
		{
			return (IQuaraNexivationProduct)(arrProd[iIndex]);
		}
	}
}
