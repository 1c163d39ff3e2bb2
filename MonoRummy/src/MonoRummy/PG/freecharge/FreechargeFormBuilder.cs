/*
 * Turns a BillEntity into HTML that posts a payment to the URL in ACTION as soon as it loads.
 * makeForm copies the entity's fields into a map under the gateway's parameter names, including
 * the checksum. PreparePOSTForm then writes that map as hidden inputs of a POST form, followed by
 * a script that submits the form. The caller gets one string to load into a web view or page.
 */
using Android.Views;
using Java.Lang;
using MonoRummy.PG.freecharge.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MonoRummy.PG.freecharge
{
    public class FreechargeFormBuilder
    {
        public static string makeForm(BillEntity paymentEntity)
        {
            var url = string.Empty;

            // Keys must stay distinct, because Dictionary.Add throws on a repeated key.
            var paramMap = new Dictionary<string, string>();
            // These parameters are mandatory parameters hence SDK adds them from BillEntity directly
            paramMap.Add("amount", paymentEntity.AMOUNT);
            paramMap.Add("channel", paymentEntity.CHANNEL);
            paramMap.Add("currency", paymentEntity.CURRENCY);
            paramMap.Add("customerName", paymentEntity.CUSTOMERNAME);
            paramMap.Add("email", paymentEntity.EMAIL);
            paramMap.Add("furl", paymentEntity.FURL);
            paramMap.Add("merchantId", paymentEntity.MERCHANTID);
            paramMap.Add("merchantTxnId", paymentEntity.MERCHANTTXNID);
            paramMap.Add("mobile", paymentEntity.MOBILE);
            paramMap.Add("productInfo", paymentEntity.PRODUCTINFO);
            paramMap.Add("surl", paymentEntity.SURL);

            paramMap.Add("checksum", paymentEntity.CHECKSUM);


            return PreparePOSTForm(paymentEntity.ACTION, paramMap);
        }
        /// <summary>
        /// The action, names and values are HTML-encoded, so quotes or angle brackets in the data
        /// cannot break the markup.
        /// </summary>
        private static string PreparePOSTForm(string url, Dictionary<string, string> data)
        {
            var formId = "PostForm";

            Java.Lang.StringBuilder sb = new Java.Lang.StringBuilder();
            sb.Append("<form id=\"" + formId + "\" name=\"" + formId + "\" action=\"" + WebUtility.HtmlEncode(url) + "\" method=\"POST\">");

            foreach (var item in data)
            {
                sb.Append("<input type=\"hidden\" name=\"" + WebUtility.HtmlEncode(item.Key) + "\" value=\"" + WebUtility.HtmlEncode(item.Value) + "\">");
            }
            sb.Append("</form>");

            Java.Lang.StringBuilder outputhtml = new Java.Lang.StringBuilder();

            outputhtml.Append("<script language='javascript'>");
            // The script reaches the form through document.PostForm, which works only because the
            // form's name attribute is formId; both must change together.
            outputhtml.Append("var v" + formId + " = document." + formId + ";");
            outputhtml.Append("v" + formId + ".submit();");
            outputhtml.Append("</script>");


            return sb.ToString()+outputhtml.ToString();

        }
    }
}
