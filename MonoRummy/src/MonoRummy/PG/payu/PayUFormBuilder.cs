/*
 * Builds a self-submitting HTML POST form from a BillEntity for the gateway at its action URL.
 * makeForm collects the transaction, customer, address, user-defined fields and hash into a map.
 * Which payment fields are added depends on pg: card details go only with CC or DC, and the bank
 * code goes with NB or WALLET. PreparePOSTForm encodes the map as hidden inputs and adds a script
 * that submits the form named PostForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Android.Views;
using Java.Lang;
using MonoRummy.PG.payu.Entity;

namespace MonoRummy.PG.payu
{
    public class PayUFormBuilder
    {
        public static string makeForm(BillEntity paymentEntity)
        {
            var url = string.Empty;

            var paramMap = new Dictionary<string, string>();
            paramMap.Add("txnid", paymentEntity.txnid);
            paramMap.Add("key", paymentEntity.key);
            paramMap.Add("amount", paymentEntity.amount);
            paramMap.Add("firstname", paymentEntity.firstname);
            paramMap.Add("lastname", paymentEntity.lastname);
            paramMap.Add("email", paymentEntity.email);            
            paramMap.Add("phone", paymentEntity.phone);
            paramMap.Add("productinfo", paymentEntity.productinfo);

            // Rewrites the return URLs so that "/first_deposit_cashier/x" becomes "/cashier/x";
            // every occurrence of the text is replaced.
            paramMap.Add("surl", paymentEntity.surl.Replace("first_deposit_cashier", "cashier"));
            paramMap.Add("furl", paymentEntity.furl.Replace("first_deposit_cashier", "cashier"));
            // curl is built from furl, so a cancelled payment returns to the failure URL.
            paramMap.Add("curl", paymentEntity.furl.Replace("first_deposit_cashier", "cashier"));
            paramMap.Add("address1", paymentEntity.address1);
            paramMap.Add("address2", paymentEntity.address2);
            paramMap.Add("city", paymentEntity.city);            
            paramMap.Add("state", paymentEntity.state);            
            paramMap.Add("country", paymentEntity.country);            
            paramMap.Add("zipcode", paymentEntity.zipcode);

            paramMap.Add("udf1", paymentEntity.udf1);
            paramMap.Add("udf2", paymentEntity.udf2);
            paramMap.Add("udf3", paymentEntity.udf3);
            paramMap.Add("udf4", paymentEntity.udf4);
            paramMap.Add("udf5", paymentEntity.udf5);
            paramMap.Add("pg", paymentEntity.pg);

            // The card number, holder name, CVV and expiry are sent only for pg "CC" or "DC", and
            // both of those fix bankcode to "VISA". Other pg values that are not NB or WALLET get
            // no bankcode field at all.
            if (paymentEntity.pg.Equals("CC") || paymentEntity.pg.Equals("DC"))
            {
                paramMap.Add("ccnum", paymentEntity.ccnum);
                paramMap.Add("ccname", paymentEntity.ccname);
                paramMap.Add("ccvv", paymentEntity.ccvv);
                paramMap.Add("ccexpmon", paymentEntity.ccexpmon);
                paramMap.Add("ccexpyr", paymentEntity.ccexpyr);
                paramMap.Add("bankcode", "VISA");
            }
            else if (paymentEntity.pg.Equals("NB") || paymentEntity.pg.Equals("WALLET"))
            {
                // Net banking and wallet payments take the bank code from the entity.
                paramMap.Add("bankcode", paymentEntity.bankcode);
            }

            paramMap.Add("codurl", paymentEntity.codurl);
            paramMap.Add("touturl", paymentEntity.touturl);
            paramMap.Add("drop_category", paymentEntity.drop_category);
            paramMap.Add("custom_note", paymentEntity.custom_note);
            paramMap.Add("note_category", paymentEntity.note_category);
            paramMap.Add("enforce_paymethod", paymentEntity.enforce_paymethod);
            // hash is added last, but it is computed outside this code; this method only copies
            // it.
            paramMap.Add("hash", paymentEntity.hash);


            return PreparePOSTForm(paymentEntity.action, paramMap);
        }
        /// <summary>
        /// Action, names and values are HTML-encoded before they go into attributes; the script
        /// finds the form as document.PostForm, so formId must match the name attribute.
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


            return sb.ToString()+outputhtml.ToString();

        }
    }
}
