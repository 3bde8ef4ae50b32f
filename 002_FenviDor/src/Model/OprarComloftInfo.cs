/*
 * A plain pair of an index and a name, with no behavior.
 */
using System;


namespace FenviDor.Model
{
	public class OprarComloftInfo
	{
		public int Index { set; get; }

		public string Name { set; get; }
	}
}
