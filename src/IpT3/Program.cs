/*
 * Starts the WinForms app on an STA thread with frmMain as the main window, and shows the message
 * of any unhandled UI-thread exception in a message box.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace IpT3
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			Application.Run(new frmMain());
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			MessageBox.Show(e.Exception.Message);
		}
	}
}
