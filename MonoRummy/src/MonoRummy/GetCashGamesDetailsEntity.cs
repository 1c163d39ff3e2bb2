/*
 * Deserializes a cash-games XML document in which the games root holds repeated game elements.
 * Each element maps to a Game whose fields are all strings, so user counts, fees, prizes and
 * player limits must be parsed by the caller.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MonoRummy
{
    [XmlRoot(ElementName = "game")]
    public class Game
    {
        [XmlElement(ElementName = "Id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "Remarks")]
        public string Remarks { get; set; }

        [XmlElement(ElementName = "UserCount")]
        public string UserCount { get; set; }

        [XmlElement(ElementName = "Gametype")]
        public string Gametype { get; set; }

        [XmlElement(ElementName = "GametVariant")]
        public string GametVariant { get; set; }

        [XmlElement(ElementName = "Prize")]
        public string Prize { get; set; }

        [XmlElement(ElementName = "Fee")]
        public string Fee { get; set; }

        [XmlElement(ElementName = "PointValue")]
        public string PointValue { get; set; }

        [XmlElement(ElementName = "Buyin")]
        public string Buyin { get; set; }

        [XmlElement(ElementName = "MaxPlayer")]
        public string MaxPlayer { get; set; }
    }

    [XmlRoot(ElementName = "games")]
    public class Games
    {
        /// <summary>
        /// Because XmlElement is placed on a list, each game element sits directly under games with
        /// no wrapper element; a games document with three game children yields a list of three.
        /// </summary>
        [XmlElement(ElementName = "game")]
        public List<Game> Game { get; set; }
    }
}
