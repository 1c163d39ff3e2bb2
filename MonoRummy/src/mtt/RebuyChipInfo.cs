/*
 * Holds an EntryChipInfo together with addon and rebuy counts, two thresholds, a countDown,
 * chipsToBeGranted and two final flags, as a serializable SmartFoxServer type. Two constructors
 * fill it: the eight-argument one sets most fields at once, and the empty one leaves everything to
 * the setters. The get/set pairs only read and write the public fields, so a caller can also
 * assign those fields directly.
 */
using Sfs2X.Protocol.Serialization;
using mtt;

namespace mtt
{
    public class RebuyChipInfo : SerializableSFSType
    {
        /// <summary>
        /// This field initializer runs before either constructor, so the empty constructor never
        /// leaves rebuyChipInfo null. The eight-argument constructor then replaces it with whatever
        /// is passed, null included.
        /// </summary>
        public EntryChipInfo rebuyChipInfo = new EntryChipInfo();
        public int addonLeft;
        public int rebuyLeft;
        public bool isAddon;
        public int countDown;
        public int addonThreshold;
        public bool isFinalAddon;
        public int chipsToBeGranted;
        /// <summary>
        /// rebuyThreshold and isFinalRebuy are not parameters of the eight-argument constructor.
        /// After it they stay 0 and false until setRebuyThreshold and setIsFinalRebuy run.
        /// </summary>
        public int rebuyThreshold;
        public bool isFinalRebuy;

        /// <summary>
        /// Arguments map by position to the fields of the same name. For example, (info, 1, 2,
        /// true, 30, 500, false, 1000) sets addonLeft 1, rebuyLeft 2, isAddon true, countDown 30,
        /// addonThreshold 500, isFinalAddon false and chipsToBeGranted 1000.
        /// </summary>
        public RebuyChipInfo(EntryChipInfo rebuyChipInfo, int addonLeft, int rebuyLeft, bool isAddon, int countDown, int addonThreshold, bool isFinalAddon, int chipsToBeGranted)
        {

            this.rebuyChipInfo = rebuyChipInfo;
            this.addonLeft = addonLeft;
            this.rebuyLeft = rebuyLeft;
            this.isAddon = isAddon;
            this.countDown = countDown;
            this.addonThreshold = addonThreshold;
            this.isFinalAddon = isFinalAddon;
            this.chipsToBeGranted = chipsToBeGranted;

        }

        /// <summary>
        /// Used when fields are filled one by one. rebuyChipInfo still gets its fresh instance,
        /// every int is 0 and every flag is false.
        /// </summary>
        public RebuyChipInfo()
        {
        }

        public EntryChipInfo getRebuyChipInfo()
        {
            return rebuyChipInfo;
        }

        public void setRebuyChipInfo(EntryChipInfo rebuyChipInfo)
        {
            this.rebuyChipInfo = rebuyChipInfo;
        }

        public int getAddonLeft()
        {
            return addonLeft;
        }

        public void setAddonLeft(int addonLeft)
        {
            this.addonLeft = addonLeft;
        }

        public int getRebuyLeft()
        {
            return rebuyLeft;
        }

        public void setRebuyLeft(int rebuyLeft)
        {
            this.rebuyLeft = rebuyLeft;
        }

        public bool getisAddon()
        {
            return isAddon;
        }

        public void setisAddon(bool isAddon)
        {
            this.isAddon = isAddon;
        }
        public int getCountDown()
        {
            return countDown;
        }

        public void setCountDown(int countDown)
        {
            this.countDown = countDown;
        }

        public int getAddonThreshold()
        {
            return addonThreshold;
        }

        public void setAddonThreshold(int addonThreshold)
        {
            this.addonThreshold = addonThreshold;
        }

        public bool getisFinalAddon()
        {
            return isFinalAddon;
        }

        public void setisFinalAddon(bool isFinalAddon)
        {
            this.isFinalAddon = isFinalAddon;
        }

        public void setChipsToBeGranted(int chipsToBeGranted)
        {
            this.chipsToBeGranted = chipsToBeGranted;
        }

        public int getChipsToBeGranted()
        {
            return chipsToBeGranted;
        }

        public void setRebuyThreshold(int rebuyThreshold)
        {
            this.rebuyThreshold = rebuyThreshold;
        }

        public int getRebuyThreshold()
        {
            return rebuyThreshold;
        }

        public void setIsFinalRebuy(bool isFinalRebuy)
        {
            this.isFinalRebuy = isFinalRebuy;
        }

        public bool getIsFinalRebuy()
        {
            return isFinalRebuy;
        }

    }
}
