/*
 * Maps a GameConfigStatus XML element to two strings, a game configuration id and an MttEnd value,
 * both left unparsed.
 */
using System.Xml.Serialization;

namespace MonoRummy
{
    [XmlRoot(ElementName = "GameConfigStatus")]
    public class GameConfigStatus
    {
        [XmlElement(ElementName = "GameConfigId")]
        public string GameConfigId { get; set; }

        [XmlElement(ElementName = "MttEnd")]
        public string MttEnd { get; set; }
    }
}
