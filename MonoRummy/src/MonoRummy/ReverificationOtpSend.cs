/*
 * Sends an OTP with its mobile and email, then receives a status, message and expiry time, all as
 * strings.
 */
namespace MonoRummy
{
    public class ReverificationOtpSendRequest
    {
        public string otp { get; set; }
        public string mobile { get; set; }
        public string email { get; set; }
    }

    public class ReverificationSendOtpResult
    {
        public string status { get; set; }
        public string message { get; set; }
        public string expiretime { get; set; }
    }
}
