// Stand-in for the host's runtime library (EPControl.dll): the form that holds performers. It keeps
// their Left and Top properties, orders them by Z-Order and tells them when it closes.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EPControl
{
	public class EPForm : Form
	{
		// Every performer's common properties start with Name, Left and Top.
		private const int ID_Left = 1;
		private const int ID_Top = 2;
		public static void SetControlLeft(Control c)
		{
			((IProperties)c).GetDescObject(ID_Left).objProperty.setProperty(c.Left);
		}
		public static void SetControlTop(Control c)
		{
			((IProperties)c).GetDescObject(ID_Top).objProperty.setProperty(c.Top);
		}
		/// <summary>Puts the performers with a larger Z-Order in front of those with a smaller one.</summary>
		public void SetZOrders()
		{
			List<Control> backToFront = Controls.Cast<Control>().Reverse().ToList();
			foreach(Control c in backToFront.OrderBy(x => x is IControlAttributes ? ((IControlAttributes)x).ZOrder : 0))
				c.BringToFront();
		}
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			foreach(Control c in Controls)
			{
				IPerformer p = c as IPerformer;
				if(p != null)
					p.OnClosing();
			}
		}
	}
}
