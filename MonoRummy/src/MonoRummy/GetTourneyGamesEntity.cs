/*
 * Deserializes a tournament listing whose games root has three sections: flagShipTourney with a
 * single game, and joinedTourney and tourneyList with repeated game elements. The game elements in
 * every section map to the same TourneyGame type, so one set of fields describes a tournament
 * wherever it appears. All tournament values, including dates, flags and counts, are held as
 * strings, and parsing and validation are left to the caller.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MonoRummy
{
    /// <summary>
    /// Its root name, game, matches the cash Game class, and its element names overlap with it, but
    /// it adds schedule, registration, rebuy and flagship banner fields.
    /// </summary>
    [XmlRoot(ElementName = "game")]
    public class TourneyGame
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

        [XmlElement(ElementName = "StartDate")]
        public string StartDate { get; set; }

        [XmlElement(ElementName = "MttStatus")]
        public string MttStatus { get; set; }

        [XmlElement(ElementName = "MttEnd")]
        public string MttEnd { get; set; }

        [XmlElement(ElementName = "RegStartDate")]
        public string RegStartDate { get; set; }

        [XmlElement(ElementName = "RegEndDate")]
        public string RegEndDate { get; set; }

        [XmlElement(ElementName = "LateReg")]
        public string LateReg { get; set; }

        [XmlElement(ElementName = "IsRebuy")]
        public string IsRebuy { get; set; }

        [XmlElement(ElementName = "IsClub")]
        public string IsClub { get; set; }

        [XmlElement(ElementName = "EntryList")]
        public string EntryList { get; set; }

        [XmlElement(ElementName = "Fee")]
        public string Fee { get; set; }

        [XmlElement(ElementName = "MaxPlayer")]
        public string MaxPlayer { get; set; }

        [XmlElement(ElementName = "PointValue")]
        public string PointValue { get; set; }

        [XmlElement(ElementName = "Buyin")]
        public string Buyin { get; set; }

        [XmlElement(ElementName = "LateRegPeriod")]
        public string LateRegPeriod { get; set; }

        [XmlElement(ElementName = "LateRegCount")]
        public string LateRegCount { get; set; }

        [XmlElement(ElementName = "FSTourney")]
        public string FSTourney { get; set; }

        [XmlElement(ElementName = "FSBannerApp")]
        public string FSBannerApp { get; set; }

        [XmlElement(ElementName = "FSBannerFlex")]
        public string FSBannerFlex { get; set; }
    }

    [XmlRoot(ElementName = "flagShipTourney")]
    public class FlagShipTourney
    {
        /// <summary>
        /// This section holds a single game, unlike the list-based sections that follow.
        /// </summary>
        [XmlElement(ElementName = "game")]
        public TourneyGame Game { get; set; }
    }

    [XmlRoot(ElementName = "joinedTourney")]
    public class JoinedTourney
    {
        /// <summary>
        /// XmlElement on a list flattens the items, so game elements sit directly inside
        /// joinedTourney with no extra wrapper, and tourneyList works the same way.
        /// </summary>
        [XmlElement(ElementName = "game")]
        public List<TourneyGame> Game { get; set; }
    }

    [XmlRoot(ElementName = "tourneyList")]
    public class TourneyList
    {
        [XmlElement(ElementName = "game")]
        public List<TourneyGame> Game { get; set; }
    }

    /// <summary>
    /// The cash Games class also uses the root name games, so the XML alone does not decide which
    /// type is built; the type given to the serializer does. A section missing from the document
    /// leaves its property null.
    /// </summary>
    [XmlRoot(ElementName = "games")]
    public class TourneyGames
    {
        [XmlElement(ElementName = "flagShipTourney")]
        public FlagShipTourney FlagShipTourney { get; set; }

        [XmlElement(ElementName = "joinedTourney")]
        public JoinedTourney JoinedTourney { get; set; }

        [XmlElement(ElementName = "tourneyList")]
        public TourneyList TourneyList { get; set; }
    }
}
