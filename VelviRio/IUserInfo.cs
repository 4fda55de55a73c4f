/*
 * One field shown to the user before activation: a label, an id, a type, the current value and an
 * indexed list of offered values.
 */
using System;

namespace VelviRio
{
	public interface IUserInfo
	{
		string Description
		{
			get;
		}
		string ID
		{
			get;
		}
		
		string Value
		{
			get;
			set;
		}
		
		string Type
		{
			get;
		}
		
		int ValueVariantsCount
		{
			get;
		}
		
		string GetValueVariant(int iIndex);
	}
}
