
namespace MonoRummy
{
    /// <summary>
    /// VacantRoomUser has the same shape as RoomUsers.
    /// </summary>
    public class VacantRoomUser
    {
        public int rowId
        {
            get;
            set;
        }
        public int users
        {
            get;
            set;
        }
    }
}
