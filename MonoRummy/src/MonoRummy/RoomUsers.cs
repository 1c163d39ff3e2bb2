/*
 * Pairs a row id with a user count, both integers.
 */
namespace MonoRummy
{
    public class RoomUsers
    {
        public int rowId { get; set; }
        public int users { get; set; }
    }
}
