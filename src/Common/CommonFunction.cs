/*
 * Finds a control by Name below a parent, depth-first in Controls order, giving the first match or
 * null when no control has that name.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	public class CommonFunction
	{
		public static Control FindControl(Control parent, string name)
		{
			foreach( Control control in parent.Controls )
			{
				if( control.Name == name )
					return control;
				Control child = FindControl(control, name);
				if( child != null )
					return child;
			}
			return null;
		}
	}
}
