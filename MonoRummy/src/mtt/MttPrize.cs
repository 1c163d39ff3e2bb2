/*
 * Carries one prize entry as a serializable SmartFoxServer type. It has seven public fields (rnk,
 * prize, usr, uid, prizeDL, prizePercent, chipType), each read and written by a matching get/set
 * pair that adds no checks.
 */
using Sfs2X.Protocol.Serialization;

namespace mtt
{
    public class MttPrize : SerializableSFSType
    {
        public int rnk;
        public int prize;
        public string usr;
        public int uid;
        public string prizeDL;
        /// <summary>
        /// prizePercent is a double while prize is an int, so a percentage like 12.5 keeps its
        /// fraction but prize holds only whole numbers.
        /// </summary>
        public double prizePercent;
        public string chipType;

        /// <summary>
        /// Leaves every field at its default: the ints and prizePercent are 0 and the strings are
        /// null.
        /// </summary>
        public MttPrize()
        {   
        }

        

        public int getRnk()
        {
            return rnk;
        }

        public void setRnk(int rnk)
        {
            this.rnk = rnk;
        }

        public int getPrize()
        {
            return prize;
        }

        public void setPrize(int prize)
        {
            this.prize = prize;
        }

        public string getUsr()
        {
            return usr;
        }

        public void setUsr(string usr)
        {
            this.usr = usr;
        }

        public int getUid()
        {
            return uid;
        }

        public void setUid(int uid)
        {
            this.uid = uid;
        }

        public string getPrizeDL()
        {
            return prizeDL;
        }

        public void setPrizeDL(string prizeDL)
        {
            this.prizeDL = prizeDL;
        }

        public double getPrizePercent()
        {
            return prizePercent;
        }

        public void setPrizePercent(double prizePercent)
        {
            this.prizePercent = prizePercent;
        }

        public string getChipType()
        {
            return chipType;
        }

        public void setChipType(string chipType)
        {
            this.chipType = chipType;
        }

    }
}
