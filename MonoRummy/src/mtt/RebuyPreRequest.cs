/*
 * Carries a userId, an EntryChip and five flags as a serializable SmartFoxServer type. It can be
 * built empty or with the seven-parameter constructor, and each field has a plain get/set pair.
 */
using Sfs2X.Protocol.Serialization;

namespace mtt
{
    public class RebuyPreRequest : SerializableSFSType
    {
        /// <summary>
        /// After the empty constructor an unset userId reads -1, not 0, so it differs from an id of
        /// 0.
        /// </summary>
        public int userId = -1;
        public bool isAddon;
        /// <summary>
        /// Stays null after the empty constructor until setRebuyChip or the seven-parameter
        /// constructor supplies an EntryChip.
        /// </summary>
        public EntryChip rebuyChip;
        public bool isFinalAddon;
        public bool isCancelled;
        public bool isNewRequest;
        /// <summary>
        /// Reads false after the empty constructor, but the seven-parameter constructor makes it
        /// true when its last argument is omitted.
        /// </summary>
        public bool isRebuy;

        public RebuyPreRequest()
        {
        }

        /// <summary>
        /// For example, (5, true, chip, false, false, true) sets userId 5, isAddon true,
        /// isNewRequest true and, through the default, isRebuy true.
        /// </summary>
        public RebuyPreRequest(int userId, bool isAddon, EntryChip rebuyChip, bool isFinalAddon, bool isCancelled, bool isNewRequest, bool isRebuy = true)
        {
            this.userId = userId;
            this.isAddon = isAddon;
            this.rebuyChip = rebuyChip;
            this.isFinalAddon = isFinalAddon;
            this.isCancelled = isCancelled;
            this.isNewRequest = isNewRequest;
            this.isRebuy = isRebuy;
        }

        public int getUserId()
        {
            return userId;
        }

        public void setUserId(int userId)
        {
            this.userId = userId;
        }

        public bool getisAddon()
        {
            return isAddon;
        }

        public void setisAddon(bool isAddon)
        {
            this.isAddon = isAddon;
        }

        public EntryChip getRebuyChip()
        {
            return rebuyChip;
        }

        public void setRebuyChip(EntryChip rebuyChip)
        {
            this.rebuyChip = rebuyChip;
        }

        public bool getisFinalAddon()
        {
            return isFinalAddon;
        }

        public void setisFinalAddon(bool isFinalAddon)
        {
            this.isFinalAddon = isFinalAddon;
        }

        public bool getisCancelled()
        {
            return isCancelled;
        }

        public void setisCancelled(bool isCancelled)
        {
            this.isCancelled = isCancelled;
        }
        public bool getisNewRequest()
        {
            return isNewRequest;
        }

        public void setisNewRequest(bool isNewRequest)
        {
            this.isNewRequest = isNewRequest;
        }

        public bool getIsRebuy()
        {
            return isRebuy;
        }

        public void setIsRebuy(bool isRebuy)
        {
            this.isRebuy = isRebuy;
        }

    }
}
