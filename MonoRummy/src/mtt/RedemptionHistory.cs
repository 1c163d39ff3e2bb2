/*
 * Holds one entry of date, amount, crDr and remark as a serializable SmartFoxServer type. Its
 * fields are private, so code outside the class reaches them only through the get/set pairs.
 */
using System;

using Sfs2X.Protocol.Serialization;

namespace mtt
{
    public class RedemptionHistory : SerializableSFSType
    {
        /// <summary>
        /// date is a plain string, so no parsing or format check happens here.
        /// </summary>
        string date;
        /// <summary>
        /// Double is System.Double, the same type as double, and amount starts at 0.
        /// </summary>
        Double amount;
        string crDr;
        string remark;

        public RedemptionHistory() { }

        public string getDate()
        {
            return date;
        }

        public void setDate(string date)
        {
            this.date = date;
        }

        public Double getAmount()
        {
            return amount;
        }

        public void setAmount(Double amount)
        {
            this.amount = amount;
        }

        public string getCrDr()
        {
            return crDr;
        }

        public void setCrDr(string crDr)
        {
            this.crDr = crDr;
        }

        public string getRemark()
        {
            return remark;
        }

        public void setRemark(string remark)
        {
            this.remark = remark;
        }

    }
}
