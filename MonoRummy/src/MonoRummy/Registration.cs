/*
 * Maps a Registration XML element to seven nullable string fields covering the account, contact
 * details, birth year, gender and a message.
 */
using System.Xml.Serialization;

namespace MonoRummy
{
    [XmlRoot("Registration")]
    public class Registration
    {
        /// <summary>
        /// IsNullable = true makes a null value serialize as an element marked xsi:nil instead of
        /// being left out, and every field here uses it.
        /// </summary>
        [XmlElement("Message", IsNullable = true)]
        public string Message { get; set; }
        
        [XmlElement("UserName", IsNullable = true)]
        public string UserName { get; set; }
        
        [XmlElement("Password", IsNullable = true)]
        public string Password { get; set; }
        
        [XmlElement("Email", IsNullable = true)]
        public string Email { get; set; }
        
        [XmlElement("DobYear", IsNullable = true)]
        public string DobYear { get; set; }
        
        [XmlElement("Gender", IsNullable = true)]
        public string Gender { get; set; }

        [XmlElement("MobileNo", IsNullable = true)]
        public string MobileNo { get; set; }
    }
}
