/*
 * One medio record, deserialized by GetAllLists from the reply's "medio" array.
 */
namespace quavoRa
{
	public class Medio
	{
		public Medio ()
		{
		}

		public int id { get; set; }
		public int id_departamento { get; set; }
		public string medio { get; set; }
		public string dial { get; set; }
		public string tipo { get; set; }

	
	}
}
