/*
 * Wraps an operation code in a new DataSet as the single Code row of an OperationObject table;
 * QueryOperation starts each server request from it.
 */
using System.Data;

namespace ZENLEREX.Win.Common
{
	public class AccessDataSet
	{
		public DataSet CreatInDataSet(string operationObjectCode)
		{
			DataSet source = new DataSet();
			DataTable table = source.Tables.Add("OperationObject");
			table.Columns.Add("Code");
			table.Rows.Add(new object[] { operationObjectCode });
			return source;
		}
	}
}
