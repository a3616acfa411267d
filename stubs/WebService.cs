// Stand-in for the application server behind StaticVariable.sZENLEREXWebService: answers the
// operations the forms send from Data.xml beside the program.
using System;
using System.Collections;
using System.Data;
using System.IO;

namespace ZENLEREX.Win.Common
{
	public class WebService
	{
		public bool Execute(DataSet source, ref DataSet returnSet)
		{
			string code = source.Tables["OperationObject"].Rows[0]["Code"].ToString();
			DataSet data = new DataSet();
			data.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data.xml"));
			DataTable table = data.Tables[code.Substring(0, Math.Max(code.LastIndexOf('_'), 0))];
			returnSet = new DataSet();
			if( table == null )
				return Refuse(returnSet, "未知的操作:" + code);

			string key = "";
			ArrayList conditions = new ArrayList();
			foreach( DataTable condition in source.Tables )
			{
				if( !condition.Columns.Contains("Name") || !condition.Columns.Contains("Value") )
					continue;
				foreach( DataRow row in condition.Rows )
				{
					if( row["Name"].ToString() == "TotalKey1" )
						key = row["Value"].ToString();
					else if( row["Value"].ToString() != "" && table.Columns.Contains(row["Name"].ToString()) )
						conditions.Add(row);
				}
			}
			if( key != "" && !(table.Columns.Contains(key + "Code") && table.Columns.Contains(key + "Name")) )
				return Refuse(returnSet, "未知的汇总项目:" + key);

			DataTable result = table.Clone();
			if( key != "" )
			{
				result = new DataTable();
				result.Columns.Add("TotalKey1Code");
				result.Columns.Add("TotalKey1Name");
				result.PrimaryKey = new DataColumn[] { result.Columns[0] };
				foreach( DataColumn column in table.Columns )
				{
					if( !column.ColumnName.EndsWith("Code") && !column.ColumnName.EndsWith("Name") )
						result.Columns.Add(column.ColumnName, typeof(decimal));
				}
			}
			foreach( DataRow row in table.Rows )
			{
				bool match = true;
				foreach( DataRow condition in conditions )
					match = match && row[condition["Name"].ToString()].ToString() == condition["Value"].ToString();
				if( !match )
					continue;
				if( key == "" )
				{
					result.ImportRow(row);
					continue;
				}
				DataRow group = result.Rows.Find(row[key + "Code"]);
				if( group == null )
					group = result.Rows.Add(new object[] { row[key + "Code"], row[key + "Name"] });
				for( int i = 2; i < result.Columns.Count; i++ )
				{
					object amount = row[result.Columns[i].ColumnName];
					if( amount != DBNull.Value )
						group[i] = (group[i] == DBNull.Value ? 0 : (decimal)group[i]) + Decimal.Parse(amount.ToString());
				}
			}
			result.TableName = code.EndsWith("_QueryOne") ? "BillMainDataTable" : "ReturnTable";
			returnSet.Tables.Add(result);
			return true;
		}

		private static bool Refuse(DataSet returnSet, string message)
		{
			DataTable exception = returnSet.Tables.Add("Exception");
			exception.Columns.Add("Message");
			exception.Rows.Add(new object[] { message });
			return false;
		}
	}
}
