// The monitoring server stand-in (stubs/MonitoringApi), started by the tests on the phone's port.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;

namespace quavoRa.Tests
{
	public static class MonitoringServer
	{
		public const string Email = "monitor@example.org";
		public const string Password = "clave123";
		/// <summary>
		/// The file name carries Phone.Port. The path is passed to the server as --reports and read
		/// back by LastReport.
		/// </summary>
		static readonly string reports = Path.Combine (Path.GetTempPath (), "quavoRa-reports-" + Phone.Port + ".jsonl");
		static Process server;

		static MonitoringServer ()
		{
			// Kills the server when the test process exits.
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Stop ();
		}

		public static void Start ()
		{
			// Does nothing while a server process is running, so tests can call Start freely.
			if (server != null)
				return;
			var root = AppContext.BaseDirectory;
			// Walks up to the folder that holds quavoRa.slnx. The server DLL is then found under
			// the same relative bin path as the tests, e.g. tests/bin/Debug/x gives
			// stubs/MonitoringApi/bin/Debug/x.
			while (!File.Exists (Path.Combine (root, "quavoRa.slnx")))
				root = Path.GetDirectoryName (root.TrimEnd ('/'));
			var bin = Path.GetRelativePath (Path.Combine (root, "tests"), AppContext.BaseDirectory);
			var start = new ProcessStartInfo ("dotnet") { RedirectStandardOutput = true };
			foreach (var arg in new [] { Path.Combine (root, "stubs", "MonitoringApi", bin, "MonitoringApi.dll"),
				"--urls", "http://127.0.0.1:" + Phone.Port, "--reports", reports })
				start.ArgumentList.Add (arg);
			server = Process.Start (start);
			// Reading the redirected output keeps the server from blocking on a full pipe.
			server.BeginOutputReadLine ();
			// Retries a TCP connect every 20 ms, for up to 20 s, until the server listens.
			Phone.Until (() => {
				try {
					using var client = new TcpClient ("127.0.0.1", Phone.Port);
					return true;
				} catch (SocketException) {
					return false;
				}
			});
		}

		public static void Stop ()
		{
			server?.Kill (true);
			server?.WaitForExit ();
			server = null;
		}

		// A restart forgets the tokens it issued.
		public static void Restart ()
		{
			Stop ();
			Start ();
		}

		/// <summary>
		/// Each accepted report is one appended line, so the last line is the newest.
		/// </summary>
		public static JObject LastReport () => JObject.Parse (File.ReadLines (reports).Last ());
	}
}
