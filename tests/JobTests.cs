// One test for each of the app's jobs, through MainActivity as Android starts it.
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using static quavoRa.Tests.Phone;

namespace quavoRa.Tests
{
	/// <summary>
	/// Each test drives the app only through Phone's helpers, which tap buttons, choose picker
	/// items and read what the device wrote. The tests run one at a time, because Phone turns
	/// parallelization off. They share Application.Current, the static Properties store and the one
	/// server process.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void StartShowsNoInternetPageUntilTheServerAnswers ()
		{
			// With the server stopped the launch reaches nothing, so NoInternetPage is shown, and
			// a tap on Actualizar while the server is still down keeps it shown.
			MonitoringServer.Stop ();
			var page = LaunchAnew ();
			Assert.IsType<NoInternetPage> (page);
			Tap (page, "Actualizar");
			Assert.IsType<NoInternetPage> (Shown);

			// Start returns only once the port accepts connections, so the next tap finds the
			// server answering.
			MonitoringServer.Start ();
			Tap (page, "Actualizar");
			Assert.IsType<LoginPage> (Shown);
		}

		[Fact]
		public void LogInRefusesWrongOrEmptyFieldsThenKeepsTheSession ()
		{
			MonitoringServer.Start ();
			var login = LaunchAnew ();
			var email = Views (login).OfType<Entry> ().First ();
			var password = Views (login).OfType<Entry> ().Last ();
			// Said empties what was written so far, so each assert below sees only the alerts from
			// its own tap.
			Said ();
			// Both a wrong password and an empty one must raise the error alert and leave the
			// login page shown.
			foreach (var (typedEmail, typedPassword) in new [] { (MonitoringServer.Email, "mala"), (MonitoringServer.Email, "") }) {
				email.Text = typedEmail;
				password.Text = typedPassword;
				Tap (login, "Iniciar Sesión");
				Assert.Contains ("Error: El nombre de usuario o contraseña son erroneas", Said ());
				Assert.Same (login, Shown);
			}
			// With the server down, the failed request ends in the same alert text.
			MonitoringServer.Stop ();
			Tap (login, "Iniciar Sesión");
			Assert.Contains ("Error: El nombre de usuario o contraseña son erroneas", Said ());
			MonitoringServer.Start ();

			// The email typed in the loop is still there, so only the password changes.
			password.Text = MonitoringServer.Password;
			Tap (login, "Iniciar Sesión");
			Assert.IsType<FormPageMasterDetail> (Shown);
			// Loaded waits until the Elección picker holds its two items, which shows the form
			// fetched its lists with the issued token.
			Loaded (Detail);

			// Launch keeps Properties, unlike LaunchAnew, so the saved session brings the form
			// straight back with no modal page over it.
			Assert.IsType<FormPageMasterDetail> (Launch ());
			Assert.Empty (Application.Current.MainPage.Navigation.ModalStack);
			Loaded (Detail);
		}

		[Fact]
		public void PortalLinksOpenTheirAddresses ()
		{
			MonitoringServer.Start ();
			var login = LaunchAnew ();
			Said ();
			// Said was emptied just before, so the compared lines are exactly the addresses
			// opened, in tap order. RemoveEmptyEntries drops the empty piece after the last
			// newline.
			Tap (login, "Crear cuenta");
			Tap (login, "Recordar usuario");
			Tap (login, "Recordar contraseña");
			Assert.Equal (new [] {
				"http://portal.example/index.php?option=com_monitoreo&view=usuarios&layout=new&id=1&Itemid=139",
				"http://portal.example/index.php?option=com_users&view=remind",
				"http://portal.example/index.php?option=com_monitoreo&view=usuarios&layout=reminder&id=1&Itemid=139"
			}, Said ().Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void FormFiltersEachListByTheChoicesBeforeIt ()
		{
			var form = OpenForm ();
			Assert.Equal (new [] { "La Paz", "Cochabamba" }, Picker (form, "Departamento").Items);
			Assert.Equal (new [] { "Elecciones Generales 2025", "Elecciones Subnacionales 2026" }, Picker (form, "Elección").Items);

			// Each list is checked only after the choices above it are made, down to Programa
			// after the piece.
			Choose (form, "Departamento", "La Paz");
			Choose (form, "Elección", "Elecciones Generales 2025");
			Choose (form, "Tipo de medio", "Televisión");
			Assert.Equal (new [] { "Canal 4 - Red Andina", "Canal 9 - Tele Altiplano" }, Picker (form, "Medio de comunicación").Items);
			Choose (form, "Medio de comunicación", "Canal 4 - Red Andina");
			Assert.Equal (new [] { "MAS", "UN" }, Picker (form, "Partido").Items);
			Choose (form, "Partido", "MAS");
			Assert.Equal (new [] { "Spot Proceso de cambio", "Jingle Bolivia avanza" }, Picker (form, "Nombre de la propaganda").Items);
			Choose (form, "Nombre de la propaganda", "Jingle Bolivia avanza");
			Assert.Equal (new [] { "Noticiero Central : 20:00 - 21:00", "Buenos Días : 07:00 - 09:00" }, Picker (form, "Programa").Items);

			// Times reads every Label on the form. Before Stamp both labels hold one space, and
			// after Iniciar and Finalizar each parses as a time.
			Assert.Equal (new [] { " ", " " }, Times (form));
			Stamp (form);
			Assert.All (Times (form), time => Assert.True (DateTime.TryParse (time, out _)));

			// another media type takes the medium and the party away
			Choose (form, "Tipo de medio", "Radio");
			// Radio leaves one medium, none chosen, so Partido is empty, Siguiente is refused with
			// the alert naming the only fields that may stay blank, and the Detail stays on the
			// form.
			Assert.Equal (new [] { "96.3 FM - Radio Illimani" }, Picker (form, "Medio de comunicación").Items);
			Assert.Empty (Picker (form, "Partido").Items);
			Said ();
			Tap (form, "Siguiente");
			Assert.Contains ("Error: Sólo Propaganda y Programa pueden dejarse en blanco", Said ());
			Assert.Same (form, Detail);

			Choose (form, "Tipo de medio", "Televisión");
			Choose (form, "Medio de comunicación", "Canal 4 - Red Andina");
			Choose (form, "Partido", "MAS");
			// Next taps Siguiente and waits for the five norma buttons.
			Assert.IsType<InfraccionesPage> (Next (form));

			// After a relaunch Until waits for Partido to come back to index 0, and then the four
			// pickers before it must be on index 0 too.
			Launch ();
			form = Detail;
			Until (() => Picker (form, "Partido").SelectedIndex == 0);
			Assert.Equal (new [] { 0, 0, 0, 0 }, new [] { "Departamento", "Elección", "Tipo de medio", "Medio de comunicación" }
				.Select (title => Picker (form, title).SelectedIndex));
		}

		[Fact]
		public void ReportSendsTheFormAndTheTickedNormas ()
		{
			var form = OpenForm ();
			Fill (form);
			var normas = Next (form);
			var buttons = Views (normas).OfType<MyCheckboxButton> ().ToArray ();
			Assert.Equal ("Propaganda fuera de plazo", buttons [0].Text);
			// Clicks on buttons 0, 2, 0 tick the first, tick the third and untick the first, so
			// only norma 3 is sent: {"3":"Calumnia o difamación"}.
			buttons [0].SendClicked ();
			buttons [2].SendClicked ();
			buttons [0].SendClicked ();
			Views (normas).OfType<Editor> ().Single ().Text = "Emitido en horario estelar";
			Tap (normas, "Enviar");

			Assert.Same (form, Detail);
			Assert.Equal (new [] { " ", " " }, Times (form));
			// The expected values are party 1, medium 1, programme 1, piece 2, election 1, today's
			// date, tipo television, the normas, the text, and id_usuario 1. The server adds
			// id_usuario from the token.
			var report = MonitoringServer.LastReport ();
			Assert.Equal (
				new [] { "1", "1", "1", "2", "1", DateTime.Now.ToString ("yyyy-MM-dd"), "television", "{\"3\":\"Calumnia o difamación\"}", "Emitido en horario estelar", "1" },
				new [] { "id_partido", "id_medio", "id_programa", "id_pieza", "id_eleccion", "fecha", "tipo", "infraccion", "detalle", "id_usuario" }
					.Select (field => (string)report [field]));
			Assert.Matches ("^\\d\\d:\\d\\d:\\d\\d$", (string)report ["hora_ini"]);
			Assert.Matches ("^\\d\\d:\\d\\d:\\d\\d$", (string)report ["hora_fin"]);

			// A second report on the same form sends only the fourth norma.
			Stamp (form);
			normas = Next (form);
			Views (normas).OfType<MyCheckboxButton> ().ElementAt (3).SendClicked ();
			Tap (normas, "Enviar");
			Assert.Equal ("{\"4\":\"Uso de bienes públicos\"}", (string)MonitoringServer.LastReport () ["infraccion"]);

			// a server that no longer knows the session refuses the normas and the report
			Stamp (form);
			// Restart drops the issued tokens, so the app's saved token is refused. Loading the
			// normas alerts a connection error, and Enviar then fails while the normas page stays
			// shown.
			MonitoringServer.Restart ();
			Said ();
			Tap (form, "Siguiente");
			normas = Detail;
			// Until polls, because the normas load can finish after Tap returns.
			Until (() => Said ().Contains ("Error: Algo salio mal, verifique la conexion a internet"));
			Tap (normas, "Enviar");
			Assert.Contains ("Error: Algo salio mal, intente nuevamente", Said ());
			Assert.Same (normas, Detail);
		}

		[Fact]
		public void MenuLogOutClearsTheSession ()
		{
			OpenForm ();
			var menu = ((MasterDetailPage)Shown).Master.Navigation.NavigationStack.Last ();
			Views (menu).OfType<TextCell> ().Single (cell => cell.Text == "Cerrar sesión").OnTapped ();
			// Logging out removes the saved token, so the next launch opens LoginPage.
			Assert.False (Application.Current.Properties.ContainsKey ("token"));
			Assert.IsType<LoginPage> (Shown);
			Assert.IsType<LoginPage> (Launch ());
		}
	}
}
