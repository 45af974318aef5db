// The phone the tests play: the app is started as Android starts it, QUAVORA_URL points at a free loopback
// port, and what the device writes (alerts, opened addresses) is read from standard output.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using quavoRa.Droid;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace quavoRa.Tests
{
	public class Phone
	{
		public static readonly int Port = FreePort ();
		static readonly StringWriter output = new StringWriter ();

		static Phone ()
		{
			Environment.SetEnvironmentVariable ("QUAVORA_URL", "http://127.0.0.1:" + Port);
			Console.SetOut (TextWriter.Synchronized (output));
		}

		static int FreePort ()
		{
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop ();
			return port;
		}

		// Taps the launcher icon and answers the page that is shown.
		public static Page Launch ()
		{
			SynchronizationContext.SetSynchronizationContext (null);
			new MainActivity ().Create (null);
			return Shown;
		}

		public static Page Shown {
			get {
				var app = Application.Current;
				return app.MainPage.Navigation.ModalStack.LastOrDefault () ?? app.MainPage;
			}
		}
	}
}
