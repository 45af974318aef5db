/*
 * Holds one department record that GetAllLists deserializes from the form-data reply.
 */
namespace quavoRa
{
	public class Departamento
	{
		public Departamento ()
		{
		}

		//Members 
		public int id { get; set; }

		public string departamento { get; set; }

		public string sigla { get; set; }

	}
}
