/*
 * Wraps the untyped mttTables sequence as a serializable SmartFoxServer type. Despite their names,
 * getMttPrizes and setMttPrizes read and write mttTables.
 */
using Sfs2X.Protocol.Serialization;
using System.Collections;

namespace mtt
{
    public class MttTableInfo : SerializableSFSType
    {
        public IEnumerable mttTables;

        public IEnumerable getMttPrizes()
        {
            return mttTables;
        }

        public void setMttPrizes(IEnumerable mttTables)
        {
            this.mttTables = mttTables;
        }

    }
}
