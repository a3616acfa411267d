/*
 * Shared settings: the message-box title and the one WebService instance that QueryOperation sends
 * its requests through.
 */
namespace ZENLEREX.Win.Common
{
	public class StaticVariable
	{
		public static string MessageBoxTitle = "系统提示";
		public static WebService sZENLEREXWebService = new WebService();
	}
}
