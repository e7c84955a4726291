/*
 * Immutable event data holding a single count, which only the constructor sets.
 */
using System;

namespace AutoUpdater{
	public class FilesCheckedEventArgs : EventArgs{
		private int newFiles = 0;
		
		public FilesCheckedEventArgs(int newFiles) {
			this.newFiles = newFiles;
		}
		public int NewFiles{
			get { return newFiles; }
		}
		/// <summary>
		/// Returns the bare count as text, so a count of 3 gives "3".
		/// </summary>
		public override string ToString(){
			return newFiles.ToString();
		}
	}
}
