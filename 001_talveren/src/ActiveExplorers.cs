using System;
using System.Collections;
using Microsoft.Office.Interop.Outlook;

namespace talveren
{
	/// <summary>
	/// Keeps one XExplorer (toolbar and its handlers) for each open explorer window.
	/// </summary>
	public class ActiveExplorers
	{
		private ArrayList xExplorers = new ArrayList();
		private int nextID = 0;

		public ActiveExplorers()
		{
		}

		/// <summary>
		/// Gives an explorer window its XExplorer, kept until the window closes.
		/// </summary>
		public void Add(Explorer explorer)
		{
			try
			{
				XExplorer xExplorer = new XExplorer(explorer, nextID++);
				xExplorer.ExplorerClosed += new EventHandler(xExplorer_ExplorerClosed);
				xExplorers.Add(xExplorer);
			}
			catch (System.Exception e)
			{
				Log.writeError("[ActiveExplorers].Add", e);
			}
		}

		private void xExplorer_ExplorerClosed(object sender, EventArgs e)
		{
			try
			{
				((XExplorer)sender).ExplorerClosed -= new EventHandler(xExplorer_ExplorerClosed);
				xExplorers.Remove(sender);
			}
			catch (System.Exception ex)
			{
				Log.writeError("[ActiveExplorers].xExplorer_ExplorerClosed", ex);
			}
		}
	}
}
