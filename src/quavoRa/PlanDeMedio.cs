/*
 * One record of the reply's "plan de medios" array, deserialized by GetAllLists.
 */
namespace quavoRa
{
	public class PlanDeMedio
	{
		public PlanDeMedio ()
		{
		}

		public int id { get; set; }
		public int id_departamento { get; set; }
		public int id_partido { get; set; }
		public string pieza { get; set; }

	
	}
}
