/*
 * Describes a tournament ticket: id, name, a claim string and an integer count.
 */
namespace MonoRummy
{
    public class TourneyTkts
    {
        public string id { get; set; }
        public string tkt_name { get; set; }
        public string claim { get; set; }
        public int count { get; set; }
    }
}
