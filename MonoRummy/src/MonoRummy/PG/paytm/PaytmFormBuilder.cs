/*
 * Wraps a BillEntity in HTML that posts it to the entity's url as soon as it loads. makeForm puts
 * the nine fields this gateway expects into a map. These include the merchant id, order id,
 * amount, checksum and callback URL. PreparePOSTForm then turns the map into HTML-encoded hidden
 * inputs of a POST form named PostForm, followed by a script that submits it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Android.Views;
using Java.Lang;
using MonoRummy.PG.paytm.Entity;
using System.Security.Cryptography.X509Certificates;

namespace MonoRummy.PG.paytm
{
    public class PaytmFormBuilder
    {
        public static string makeForm(BillEntity paymentEntity)
        {
            var url = string.Empty;

            var paramMap = new Dictionary<string, string>();
            // These parameters are mandatory parameters hence SDK adds them from BillEntity directly
            paramMap.Add("MID",paymentEntity.MID);
            paramMap.Add("ORDER_ID", paymentEntity.ORDER_ID);
            // CUST_ID is converted with ToString, unlike the other fields, which are passed as
            // they are.
            paramMap.Add("CUST_ID", paymentEntity.CUST_ID.ToString());
            paramMap.Add("INDUSTRY_TYPE_ID",paymentEntity.INDUSTRY_TYPE_ID);
            paramMap.Add("CHANNEL_ID", paymentEntity.CHANNEL_ID);
            paramMap.Add("TXN_AMOUNT",paymentEntity.TXN_AMOUNT);
            paramMap.Add("WEBSITE",paymentEntity.WEBSITE);
            paramMap.Add("CHECKSUMHASH", paymentEntity.CHECKSUMHASH);
            paramMap.Add("CALLBACK_URL", paymentEntity.CALLBACK_URL);

            return PreparePOSTForm(paymentEntity.url, paramMap);
        }

        /// <summary>
        /// The script looks the form up as document.PostForm, so formId must match both the id and
        /// the name attributes it writes.
        /// </summary>
        private static string PreparePOSTForm(string url, Dictionary<string, string> data)
        {
            var formId = "PostForm";

            var sb = new System.Text.StringBuilder();
            sb.Append("<form id=\"" + formId + "\" name=\"" + formId + "\" action=\"" + WebUtility.HtmlEncode(url) + "\" method=\"POST\">");
            foreach (var item in data)
            {
                sb.Append("<input type=\"hidden\" name=\"" + WebUtility.HtmlEncode(item.Key) + "\" value=\"" + WebUtility.HtmlEncode(item.Value) + "\">");
            }
            sb.Append("</form>");

            var outputhtml = new System.Text.StringBuilder();

            outputhtml.Append("<script language='javascript'>");
            outputhtml.Append("var v" + formId + " = document." + formId + ";");
            outputhtml.Append("v" + formId + ".submit();");
            outputhtml.Append("</script>");


            // The form comes first so that it exists when the following script runs.
            return sb.ToString()+outputhtml.ToString();

        }
    }
}
