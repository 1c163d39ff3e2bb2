/*
 * Three shapes for mobile re-verification: whether to show a popup along with the verified state,
 * an OTP request by mobile and email, and the request's result with an expiry.
 */
namespace MonoRummy
{
    public class VerificationPopUpResult
    {
        public string show_popup { get; set; }
        public string verified { get; set; }
        public string mobile { get; set; }
    }
    public class ReverificationOtpRequest
    {
        public string mobile { get; set; }
        public string email { get; set; }
    }

    public class ReverificationRequestOtpResult
    {
        public string status { get; set; }
        public string message { get; set; }
        public string expiretime { get; set; }
    }
}
