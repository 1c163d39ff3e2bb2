namespace MonoRummy.Model.common
{
    /// <summary>
    /// A dealer or table message from the server: Type holds the kind at [0] and the text at [1].
    /// </summary>
    public class GameMessageEntity
    {
        public string[] Type { get; set; }
        public string MessageType { get; set; }
        public string Message { get; set; }
        public string RoomName { get; set; }
        public bool ShowBuyChips { get; set; }
    }
}
