using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MonoRummy.Model.Cashier;
using MonoRummy.PG.citrus.Entity;

namespace MonoRummy.PG.citrus
{
    /// <summary>
    /// Starts a Citrus card or bank payment: the payment goes to the gateway page of the payment
    /// reply (its action), which the transaction screen then opens.
    /// </summary>
    public class CitrusGateway
    {
        private static CitrusGateway gateway;

        public static CitrusGateway GetGateway(object config)
        {
            return gateway ?? (gateway = new CitrusGateway());
        }

        public Task<CitrusPaymentResponse> makePayment(CancellationToken ct, PaymentEntity payment, PaymentModeEntity paymentMode, Dictionary<string, string> customParams)
        {
            if (ct.IsCancellationRequested)
            {
                return Task.FromResult<CitrusPaymentResponse>(null);
            }
            if (payment == null || string.IsNullOrEmpty(payment.action))
            {
                return Task.FromResult(new CitrusPaymentResponse { error = "400", message = "No payment page to go to", pgRespCode = 1 });
            }
            var query = new Dictionary<string, string>
            {
                { "txnid", payment.txnid }, { "amount", payment.amount }, { "firstname", payment.firstname },
                { "email", payment.email }, { "phone", payment.phone }, { "productinfo", payment.productinfo },
                { "surl", payment.surl }, { "furl", payment.furl }, { "key", payment.key }, { "hash", payment.hash },
                { "paymentMode", paymentMode.mode }, { "cardType", paymentMode.cardType }, { "bankCode", paymentMode.bankCode },
            };
            foreach (var param in customParams)
            {
                query[param.Key] = param.Value;
            }
            string separator = payment.action.Contains("?") ? "&" : "?";
            string url = payment.action + separator + string.Join("&", query.Where(p => p.Value != null).Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)));
            return Task.FromResult(new CitrusPaymentResponse { pgRespCode = 0, redirectUrl = url });
        }
    }

    public class CitrusWalletFormBuilder
    {
        /// <summary>
        /// A page that posts the bill to its url as soon as it loads.
        /// </summary>
        public static string makeForm(CitrusBillEntity bill)
        {
            var fields = new Dictionary<string, string>
            {
                { "txnid", bill.txnid }, { "amount", bill.amount }, { "email", bill.email }, { "phone", bill.phone },
                { "surl", bill.surl }, { "furl", bill.furl }, { "hash", bill.hash },
            };
            var form = new StringBuilder();
            form.Append("<form id=\"PostForm\" name=\"PostForm\" action=\"" + WebUtility.HtmlEncode(bill.url) + "\" method=\"POST\">");
            foreach (var field in fields)
            {
                form.Append("<input type=\"hidden\" name=\"" + field.Key + "\" value=\"" + WebUtility.HtmlEncode(field.Value) + "\">");
            }
            form.Append("</form><script language='javascript'>var vPostForm = document.PostForm; vPostForm.submit();</script>");
            return form.ToString();
        }
    }
}
