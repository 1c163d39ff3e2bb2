/*
 * WinnerString reads the raw text of a Winners element, and WinnerList holds one row of rank,
 * player and prize.
 */
using System.Xml.Serialization;

namespace MonoRummy
{
    [XmlRoot(ElementName = "Winners")]
    public class WinnerString
    {
        /// <summary>
        /// XmlText places the element's whole text content into this one string, unsplit.
        /// </summary>
        [XmlText]
        public string Winners { get; set; }
    }

    public class WinnerList
    {
        public string Rank { get; set; }
        public string Player { get; set; }
        public string Prize { get; set; }

        /// <summary>
        /// There is no parameterless constructor, so each row is built from these three strings.
        /// </summary>
        public WinnerList(string _rank, string _player, string _prize)
        {
            this.Rank = _rank;
            this.Player = _player;
            this.Prize = _prize;
        }
    }
}
