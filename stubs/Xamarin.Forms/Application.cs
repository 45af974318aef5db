// Stand-in for Xamarin.Forms' Application, written from its callers in src/ (not Xamarin's code).
// Current is the application last created; Properties is the device's store, kept for the life of the process.
using System.Collections.Generic;

namespace Xamarin.Forms
{
	public class Application
	{
		static readonly Dictionary<string, object> properties = new Dictionary<string, object> ();
		internal readonly List<Page> modalStack = new List<Page> ();

		public Application ()
		{
			Current = this;
		}

		public static Application Current { get; set; }

		public IDictionary<string, object> Properties => properties;

		public Page MainPage { get; set; }

		// The platform's part when it loads the application: it starts, and its MainPage is shown.
		public void SendStart ()
		{
			OnStart ();
			MainPage.SendAppearing ();
		}

		protected virtual void OnStart ()
		{
		}

		protected virtual void OnSleep ()
		{
		}

		protected virtual void OnResume ()
		{
		}
	}
}
