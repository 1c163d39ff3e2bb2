/*
 * Wraps a private, untyped redemptionList sequence as a serializable SmartFoxServer type. The list
 * stays null until setRedemptionList runs, and the getter returns that same reference.
 */
using Sfs2X.Protocol.Serialization;
using System.Collections;

namespace mtt
{
    public class RedemptionHistoryDetails : SerializableSFSType
    {
        IEnumerable redemptionList;

        public RedemptionHistoryDetails() { }
        public void setRedemptionList(IEnumerable redemptionList)
        {
            this.redemptionList = redemptionList;
        }

        public IEnumerable getRedemptionList()
        {
            return redemptionList;
        }
    }
}
