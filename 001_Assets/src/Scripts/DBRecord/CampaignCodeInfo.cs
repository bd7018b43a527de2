/*
 * A campaign code master record that exposes only a campaign master ID, read from
 * campaign_info_id.
 */
using System.Collections;

namespace DBRecord
{
    public sealed class CampaignCodeInfo : InfoRecord
    {
        public CampaignCodeInfo(Hashtable json) : base(json)
        {
        }

        public long campaignInfoId
        {
            get { return getInt64Element("campaign_info_id"); }
        }
    }
}
