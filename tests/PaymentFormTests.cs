using System.Collections.Generic;
using MonoRummy.PG.freecharge;
using MonoRummy.PG.mobikwik;
using MonoRummy.PG.paytm;
using MonoRummy.PG.payu;
using MonoRummy.PG.techprocess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The pages the payment web view loads: a form of the bill posted to the gateway by a script.
    /// </summary>
    public class PaymentFormTests
    {
        private static void AssertPosts(string html, string formId, string action, params string[] fields)
        {
            Assert.Contains("<form id=\"" + formId + "\" name=\"" + formId + "\" action=\"" + action + "\" method=\"POST\">", html);
            for (int i = 0; i < fields.Length; i += 2)
            {
                Assert.Contains("name=\"" + fields[i] + "\" value=\"" + fields[i + 1] + "\"", html);
            }
            Assert.EndsWith("document." + formId + ";v" + formId + ".submit();</script>", html);
            Assert.True(html.IndexOf("</form>") < html.IndexOf("<script"));
        }

        [Fact]
        public void EachGatewayFormCarriesItsBillAndSubmitsItself()
        {
            var payu = new MonoRummy.PG.payu.Entity.BillEntity
            {
                action = "http://127.0.0.1/pay?a=1&b=2", txnid = "T1", key = "K", amount = "100.00", firstname = "Ann",
                surl = "http://127.0.0.1/first_deposit_cashier/ok", furl = "http://127.0.0.1/first_deposit_cashier/fail",
                pg = "CC", ccnum = "4111111111111111", ccvv = "123", ccexpmon = "07", ccexpyr = "2031", bankcode = "HDFC", hash = "H\"1",
            };
            string html = PayUFormBuilder.makeForm(payu);
            AssertPosts(html, "PostForm", "http://127.0.0.1/pay?a=1&amp;b=2", "txnid", "T1", "amount", "100.00", "ccnum", "4111111111111111",
                "bankcode", "VISA", "surl", "http://127.0.0.1/cashier/ok", "curl", "http://127.0.0.1/cashier/fail", "hash", "H&quot;1");
            Assert.DoesNotContain("HDFC", html);

            payu.pg = "NB";
            html = PayUFormBuilder.makeForm(payu);
            Assert.Contains("name=\"bankcode\" value=\"HDFC\"", html);
            Assert.DoesNotContain("ccnum", html);

            var paytm = new MonoRummy.PG.paytm.Entity.BillEntity { url = "http://127.0.0.1/paytm", MID = "M1", ORDER_ID = "O1", CUST_ID = "C1", TXN_AMOUNT = "50", CHECKSUMHASH = "X" };
            AssertPosts(PaytmFormBuilder.makeForm(paytm), "PostForm", "http://127.0.0.1/paytm", "MID", "M1", "ORDER_ID", "O1", "CUST_ID", "C1", "TXN_AMOUNT", "50", "CHECKSUMHASH", "X");

            var freecharge = new MonoRummy.PG.freecharge.Entity.BillEntity { ACTION = "http://127.0.0.1/fc", AMOUNT = "75", MERCHANTTXNID = "F1", MOBILE = "9000000000", CHECKSUM = "Y" };
            AssertPosts(FreechargeFormBuilder.makeForm(freecharge), "PostForm", "http://127.0.0.1/fc", "amount", "75", "merchantTxnId", "F1", "mobile", "9000000000", "checksum", "Y");

            var mobikwik = new MonoRummy.PG.mobikwik.Entity.BillEntity { ACTION = "http://127.0.0.1/mk", AMOUNT = "25", MERCHANTTXNID = "W1", MOBILE = "9000000001", SURL = "http://127.0.0.1/back", CHECKSUM = "Z" };
            html = MobikwikFormBuilder.makeForm(mobikwik);
            AssertPosts(html, "mobikwikwallet", "http://127.0.0.1/mk", "amount", "25", "orderid", "W1", "cell", "9000000001", "redirecturl", "http://127.0.0.1/back", "checksum", "Z");

            html = TechProcessFormBuilder.PreparePOSTForm("http://127.0.0.1/tp", new Dictionary<string, string> { { "ccnum", "4111111111111111" } });
            AssertPosts(html, "PostForm", "http://127.0.0.1/tp");
            Assert.DoesNotContain("input", html);
        }
    }
}
