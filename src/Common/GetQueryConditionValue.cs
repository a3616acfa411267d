/*
 * Gives the Value text of the first row whose Name matches, or an empty string when no row does.
 */
using System.Data;

namespace ZENLEREX.Win.Common
{
	public class GetQueryConditionValue
	{
		public static string GetValue(DataTable table, string name)
		{
			foreach( DataRow row in table.Rows )
			{
				if( row["Name"].ToString() == name )
					return row["Value"].ToString();
			}
			return "";
		}
	}
}
