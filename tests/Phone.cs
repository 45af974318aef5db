// The phone the tests play: the app is started as Android starts it, with QUAVORA_URL on a free loopback
// port; the person's part is played through the stand-in's device calls, and what the device writes
// (alerts, opened addresses) is read from standard output.
using System;
using System.Collections.Generic;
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
	public static class Phone
	{
		/// <summary>
		/// Chosen once per test run. The app's URL, the server and the reports file all use it.
		/// </summary>
		public static readonly int Port = FreePort ();
		static readonly StringWriter output = new StringWriter ();
		static readonly TextWriter console = TextWriter.Synchronized (output);

		static Phone ()
		{
			Environment.SetEnvironmentVariable ("QUAVORA_URL", "http://127.0.0.1:" + Port);
			// Everything the app writes to the console is captured for Said.
			Console.SetOut (console);
		}

		static int FreePort ()
		{
			// Port 0 lets the system pick a free port, which is released at once for the server to
			// take.
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop ();
			return port;
		}

		// Taps the launcher icon and answers the page that is shown.
		public static Page Launch ()
		{
			// With no synchronization context, the app's awaits resume on pool threads and nothing
			// has to pump this thread. Results therefore arrive later, hence Until.
			SynchronizationContext.SetSynchronizationContext (null);
			new MainActivity ().Create (null);
			return Shown;
		}

		// A launch on a phone with no saved session.
		public static Page LaunchAnew ()
		{
			Application.Current?.Properties.Clear ();
			return Launch ();
		}

		public static Page Shown {
			get {
				var app = Application.Current;
				return app.MainPage.Navigation.ModalStack.LastOrDefault () ?? app.MainPage;
			}
		}

		// The page shown in the form's Detail.
		public static Page Detail => ((MasterDetailPage)Shown).Detail.Navigation.NavigationStack.Last ();

		// What the device wrote since the last call.
		public static string Said ()
		{
			// Locking the synchronized writer stops any write from landing between the read and
			// the clear, where it would be lost.
			lock (console) {
				var said = output.ToString ();
				output.GetStringBuilder ().Clear ();
				return said;
			}
		}

		public static void Until (Func<bool> condition)
		{
			// Polls every 20 ms for up to 20 seconds, then fails the test.
			for (var end = DateTime.Now.AddSeconds (20); DateTime.Now < end; Thread.Sleep (20)) {
				try {
					if (condition ())
						return;
				} catch (InvalidOperationException) {
					// the app was changing what the condition read
				}
			}
			Assert.Fail ("timed out");
		}

		/// <summary>
		/// Depth-first, each element before its children. Only the container kinds listed are
		/// opened, so views inside any other layout are not found.
		/// </summary>
		public static IEnumerable<object> Views (object element)
		{
			yield return element;
			var inside = element switch {
				ContentPage page => new object [] { page.Content },
				ScrollView scroll => new object [] { scroll.Content },
				Frame frame => new object [] { frame.Content },
				StackLayout stack => stack.Children.ToArray (),
				TableView table => table.Root.SelectMany (section => section).ToArray (),
				_ => new object [0]
			};
			foreach (var view in inside.SelectMany (Views))
				yield return view;
		}

		public static Button Button (Page page, string text) => Views (page).OfType<Button> ().Single (b => b.Text == text);

		public static Picker Picker (Page page, string title) => Views (page).OfType<Picker> ().Single (p => p.Title == title);

		public static void Tap (Page page, string text) => Button (page, text).SendClicked ();

		public static void Choose (Page page, string title, string item)
		{
			var picker = Picker (page, title);
			// An item not in the list gives -1, which clears the selection.
			picker.SelectedIndex = picker.Items.IndexOf (item);
		}

		/// <summary>
		/// Every label on the page, in order. The tests expect these to be the two stamped times.
		/// </summary>
		public static string [] Times (Page form) => Views (form).OfType<Label> ().Select (l => l.Text).ToArray ();

		public static Page LogIn ()
		{
			MonitoringServer.Start ();
			var login = LaunchAnew ();
			Views (login).OfType<Entry> ().First ().Text = MonitoringServer.Email;
			Views (login).OfType<Entry> ().Last ().Text = MonitoringServer.Password;
			Tap (login, "Iniciar Sesión");
			return Detail;
		}

		// Waits for the form's lists.
		public static Page Loaded (Page form)
		{
			Until (() => Picker (form, "Elección").Items.Count == 2);
			return form;
		}

		public static Page OpenForm () => Loaded (LogIn ());

		// Fills the form: La Paz, the first election, a television medium, a party, a piece and a programme,
		// with both times stamped.
		public static void Fill (Page form)
		{
			Choose (form, "Departamento", "La Paz");
			Choose (form, "Elección", "Elecciones Generales 2025");
			Choose (form, "Tipo de medio", "Televisión");
			Choose (form, "Medio de comunicación", "Canal 4 - Red Andina");
			Choose (form, "Partido", "MAS");
			Choose (form, "Nombre de la propaganda", "Jingle Bolivia avanza");
			Choose (form, "Programa", "Noticiero Central : 20:00 - 21:00");
			Stamp (form);
		}

		public static void Stamp (Page form)
		{
			Tap (form, "Iniciar");
			Tap (form, "Finalizar");
		}

		// Goes on to the infracciones page and waits for the normas' buttons.
		public static Page Next (Page form)
		{
			Tap (form, "Siguiente");
			var page = Detail;
			// Five is the count of norma buttons the tests expect.
			Until (() => Views (page).OfType<MyCheckboxButton> ().Count () == 5);
			return page;
		}
	}
}
