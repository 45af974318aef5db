/*
 * Plain data holder pairing a numeric id with an eleccion text.
 */
namespace quavoRa
{
    public class Eleccion
    {
        public Eleccion()
        {
        }

        public int id { get; set; }
        public string eleccion { get; set; }
    }
}
