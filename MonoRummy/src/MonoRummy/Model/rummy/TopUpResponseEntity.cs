namespace MonoRummy.Model.rummy
{
    /// <summary>
    /// Reply to a buy-in top-up at a table.
    /// </summary>
    public class TopUpResponseEntity
    {
        public string RoomName { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public int ChipsAdded { get; set; }
        public int TotalChips { get; set; }
    }

    /// <summary>
    /// A push notification's payload: title and header text, big picture url (b) with its
    /// background colour (ibc), link (l) and vibrate flag (vib, "1" to vibrate).
    /// </summary>
    public class PushwooshJsonEntity
    {
        public string title { get; set; }
        public string header { get; set; }
        public string b { get; set; }
        public string ibc { get; set; }
        public string l { get; set; }
        public string vib { get; set; }
    }
}
