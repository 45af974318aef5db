/*
 * Plain data holder pairing a numeric id with a norma text.
 */
namespace quavoRa
{
    public class Norma
    {
        public Norma()
        {
        }

        public int id { get; set; }
        public string norma { get; set; }
    }
}
