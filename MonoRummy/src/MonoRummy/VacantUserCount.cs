using System.Collections.Generic;

namespace MonoRummy
{
    /// <summary>
    /// Free seats per lobby row.
    /// </summary>
    public class VacantUserCount
    {
        public List<VacantRoomUser> Users { get; set; }
    }
}
