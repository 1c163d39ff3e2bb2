/*
 * Groups an untyped mttPrizes sequence with chipType and gameDetail text, as a serializable
 * SmartFoxServer type.
 */
using Sfs2X.Protocol.Serialization;
using System.Collections;

namespace mtt
{
    public class MttPrizeInfo : SerializableSFSType
    {
        /// <summary>
        /// Accepts any IEnumerable with no check on its items and is null until setMttPrizes runs,
        /// so check it for null before iterating.
        /// </summary>
        public IEnumerable mttPrizes;
        /// <summary>
        /// Both strings are initialized here, so unlike mttPrizes they are not null after
        /// construction.
        /// </summary>
        public string chipType = "";
        public string gameDetail = "";

        public IEnumerable getMttPrizes()
        {
            return mttPrizes;
        }

        public void setMttPrizes(IEnumerable mttPrizes)
        {
            this.mttPrizes = mttPrizes;
        }

        public string getChipType()
        {
            return chipType;
        }

        public void setChipType(string chipType)
        {
            this.chipType = chipType;
        }

        public string getGameDetail()
        {
            return gameDetail;
        }

        public void setGameDetail(string gameDetail)
        {
            this.gameDetail = gameDetail;
        }

        public MttPrizeInfo()
        {

        }

    }
}
