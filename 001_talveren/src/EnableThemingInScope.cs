using System;
using System.Windows.Forms;

namespace talveren
{
	/// <summary>
	/// Scope around dialogs shown from the add-in, so that they are drawn with visual styles
	/// although the host process may not have turned them on.
	/// </summary>
	public class EnableThemingInScope : IDisposable
	{
		public EnableThemingInScope(bool enable)
		{
			try
			{
				// Windows created from here on use the themed common controls.
				if (enable && !Application.RenderWithVisualStyles)
				{
					Application.EnableVisualStyles();
				}
			}
			catch (Exception e)
			{
				Log.writeSilentError("[EnableThemingInScope].EnableThemingInScope", e);
			}
		}

		/// <summary>
		/// The styles stay on for the process; nothing to undo.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
