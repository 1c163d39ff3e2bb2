/*
 * Holds a latitude and a longitude as two strings, not numbers.
 */
namespace MonoRummy
{
    public class GetLatLong
    {
        public string Lat { get; set; }
        public string Long { get; set; }
    }
}
