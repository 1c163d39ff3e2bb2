/*
 * Holds a user name, a password and a timestamp, all as plain strings.
 */
namespace MonoRummy
{
    public class UserCredentials
    {
        public string userName { get; set; }
        public string password { get; set; }
        public string timeStamp { get; set; }
    }
}
