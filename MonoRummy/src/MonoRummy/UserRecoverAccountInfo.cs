/*
 * Result of account recovery: status, user name, email, mobile number and message, all as strings.
 */
using System.Xml.Serialization;

namespace MonoRummy
{
    public class UserRecoverAccountInfo
    {
        public string status { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string MobileNo { get; set; }
        public string message { get; set; }
    }
}
