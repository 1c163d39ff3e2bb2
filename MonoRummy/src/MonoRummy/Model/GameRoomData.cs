namespace MonoRummy.Model
{
    /// <summary>
    /// Settings of one table, as the server sends them when the player enters it.
    /// </summary>
    public class GameRoomData
    {
        public string RoomName { get; set; }
        public string GameType { get; set; }
        public int MinPlayers { get; set; }
        public int Players { get; set; }
        public int BuyInHigh { get; set; }
        public int BuyInLow { get; set; }
        public string ChipType { get; set; }
        public int TurnTime { get; set; }
        public float RakeNonHeadsUp { get; set; }
        public string PointsVariant { get; set; }
        public bool IsCoolOff { get; set; }
        public int InitDropPoints { get; set; }
        public float Multiplier { get; set; }
        public bool IsRebuy { get; set; }
        public int CoolOffTime { get; set; }
        public int MidDropPoints { get; set; }
        public string Amount { get; set; }
    }

    /// <summary>
    /// A tourney rebuy or add-on offer, and whether its pop-up opens at once.
    /// </summary>
    public class RebuyAddOnEntity
    {
        public mtt.RebuyChipInfo entryChipInfo { get; set; }
        public bool IsPopUpOpen { get; set; }
        public bool IsRebuyAgain { get; set; }
    }

    /// <summary>
    /// Offer of a rematch at the end of a deals or pool game.
    /// </summary>
    public class RematchButtonEntity
    {
        public string[] dealsPointInfo { get; set; }
        public int timer { get; set; }
        public bool isReconnected { get; set; }
        public string roomName { get; set; }
    }

    /// <summary>
    /// Choices offered to the player after conceding a deals or pool game.
    /// </summary>
    public class ConcedeOptionEntity
    {
        public string roomName { get; set; }
        public string[] dealsPointInfo { get; set; }
        public int timer { get; set; }
    }
}
