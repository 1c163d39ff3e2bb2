using SFS2X.Entities;

namespace MonoRummy
{
    /// <summary>
    /// VacantRoomUser has the same shape as RoomUsers, and the SFS2X.Entities import is not used by
    /// it.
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
