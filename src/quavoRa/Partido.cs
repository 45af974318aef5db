/*
 * One partido record, deserialized by GetAllLists from the reply's "partido" array.
 */
namespace quavoRa
{
	public class Partido
	{
		public Partido ()
		{
		}

		public int id { get; set; }
		public int id_departamento { get; set; }
		public string partido { get; set; }
		public string sigla { get; set; }
	
	}
}
