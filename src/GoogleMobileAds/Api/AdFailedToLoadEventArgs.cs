using System;

namespace GoogleMobileAds.Api {
	/// <summary>
	/// Carries the error text of a failed ad load to its event handlers.
	/// </summary>
	public class AdFailedToLoadEventArgs : EventArgs {
		/// <summary>
		/// Returns a detailed message of the error that occurred.
		/// </summary>
		public string Message { get; set; }
	}
}
