/*
 * Wraps one untyped mttRanks sequence as a serializable SmartFoxServer type. The sequence stays
 * null until setMttRanks runs.
 */
using Sfs2X.Protocol.Serialization;
using System.Collections; 

namespace mtt
{
    public class MttRankInfo : SerializableSFSType
    {
        public IEnumerable mttRanks;
        public  MttRankInfo() {
        
        }

        public IEnumerable getMttRanks()
        {
            return mttRanks;
        }

        public void setMttRanks(IEnumerable mttRanks)
        {
            this.mttRanks = mttRanks;
        }

    }
}
