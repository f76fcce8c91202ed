using System;
using System.Windows.Forms;

namespace IpT3
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new frmMain());
		}
	}
}
