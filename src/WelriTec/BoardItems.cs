/*
 * Applies one action to every item of a list, in list order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BelsaLor;

namespace WelriTec
{
	public class BoardItems
	{
		public static void execute(List<IBoardItem> items, IBoardItemAction action)
		{
			foreach (IBoardItem f in items)
			{
				action.invoke(f);
			}
		}
	}
}
