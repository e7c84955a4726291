using System;

namespace AutoUpdater{
	/// <summary>
	/// Progress is sent as a count out of a maximum, not as a percentage. For example, file 3 of 10
	/// arrives as 3 and 10.
	/// </summary>
	public class ProgressChangedEventArgs : EventArgs{
		// These variables hold data to be passed to the caller via the event
		private int currentValue = 0;
		private int maximum = 0;
		
		public ProgressChangedEventArgs(int currentValue, int maximum) {
			this.currentValue = currentValue;
			this.maximum = maximum;
		}
		// Properties
		public int CurrentValue{
			get { return currentValue; }
		}
		public int Maximum{
			get { return maximum; }
		}
	}
}
