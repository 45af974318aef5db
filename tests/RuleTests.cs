// The rules and branches the jobs rest on: the form's cascade, the optional choices, the saved session.
using System.Linq;
using Xunit;
using static quavoRa.Tests.Phone;

namespace quavoRa.Tests
{
	public class RuleTests
	{
		[Fact]
		public void AnotherDepartmentEmptiesEveryChoiceAfterIt ()
		{
			var form = OpenForm ();
			Fill (form);
			// Changing the department after Fill sets Tipo de medio back to -1 and empties every
			// later list, so Siguiente is refused.
			Choose (form, "Departamento", "Cochabamba");
			Assert.Equal (-1, Picker (form, "Tipo de medio").SelectedIndex);
			Assert.All (new [] { "Medio de comunicación", "Partido", "Nombre de la propaganda", "Programa" },
				title => Assert.Empty (Picker (form, title).Items));
			Said ();
			Tap (form, "Siguiente");
			Assert.Contains ("Error: Sólo Propaganda y Programa pueden dejarse en blanco", Said ());
		}

		[Fact]
		public void ReportWithoutPieceProgrammeNormasOrTextSendsZerosAndNulls ()
		{
			var form = OpenForm ();
			Choose (form, "Departamento", "Cochabamba");
			Choose (form, "Elección", "Elecciones Subnacionales 2026");
			Choose (form, "Tipo de medio", "Prensa escrita");
			Choose (form, "Medio de comunicación", "Impreso - Opinión del Valle");
			Choose (form, "Partido", "MAS");
			Choose (form, "Nombre de la propaganda", "Spot Valle productivo");
			// another party takes the piece away
			Choose (form, "Partido", "CC");
			Choose (form, "Partido", "MAS");
			Stamp (form);
			Tap (Next (form), "Enviar");

			var report = MonitoringServer.LastReport ();
			Assert.Equal (new [] { "3", "7", "0", "0", "2", "prensa", "null", "null" },
				new [] { "id_partido", "id_medio", "id_programa", "id_pieza", "id_eleccion", "tipo", "infraccion", "detalle" }
					.Select (field => (string)report [field]));
		}

		[Fact]
		public void SavedTokenTheServerNoLongerKnowsShowsLoginPage ()
		{
			OpenForm ();
			// Restart forgets the saved token, so the launch cannot resume the session and shows
			// LoginPage.
			MonitoringServer.Restart ();
			Assert.IsType<LoginPage> (Launch ());
		}
	}
}
