/*
 * Carries one entry as a serializable SmartFoxServer type. It has six public fields (rnk, usr,
 * uid, ch, chipType, level), exposed through get/set pairs that only copy values in and out.
 */
using Sfs2X.Protocol.Serialization;

namespace mtt
{
    public class MttRank : SerializableSFSType
    {
        public int rnk;
        public string usr;
        public int uid;
        /// <summary>
        /// ch is the only double here; the other numeric fields are ints, so only ch keeps
        /// fractions.
        /// </summary>
        public double ch;
        public string chipType;
        public int level;

        /// <summary>
        /// All numbers start at 0 and both strings start at null.
        /// </summary>
        public MttRank()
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

        public double getCh()
        {
            return ch;
        }

        public void setCh(double ch)
        {
            this.ch = ch;
        }

        public int getLevel()
        {
            return level;
        }

        public void setLevel(int level)
        {
            this.level = level;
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
