/*
 * Carries an old and a new password, plus status and message strings for the outcome.
 */
namespace MonoRummy
{
    public class ChangePassword
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string status { get; set; }
        public string message { get; set; }
    }
}
