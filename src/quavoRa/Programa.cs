/*
 * One programa record from the reply's "programa" array; its hour fields are kept as strings.
 */
namespace quavoRa
{
	public class Programa
	{
		public Programa ()
		{
		}

		public int id { get; set; }
		public int id_medio { get; set; }
		public string programa { get; set; }
		public string hora_ini { get; set; }
		public string hora_fin { get; set; }


	}
}
