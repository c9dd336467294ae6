/*
 * Builds three fixed product lists in the constructor: membership, super membership with the
 * upgrade last, and character packs. In each list the first entry starts selected. Each product id
 * is APP.WinKeyPreFix plus a suffix, read once at construction, so a later change to the prefix
 * leaves these ids unchanged.
 */
using System.Collections.ObjectModel;
using ralrinia.Models;

namespace ralrinia.Common
{
    /// <summary>
    /// The products VipView lists. VipView takes index below 3 as 会员 and the rest as 超级会员,
    /// the last 超级会员 product as the monthly upgrade, and splits price on '价' and '.'.
    /// </summary>
    public class VipViewModel : ViewModelBase
    {
        public Collection<VipInfoModel> VipInfoModels { get; set; }

        public Collection<VipInfoModel> SVipInfoModels { get; set; }

        public Collection<VipInfoModel> CharacterPackInfoModels { get; set; }

        public VipViewModel()
        {
            // The quantity argument is "12" only for the 12个月 entry; the 终身 entry carries "1",
            // like the monthly one.
            VipInfoModels = new Collection<VipInfoModel>()
            {
                new VipInfoModel(0, "1个月", APP.WinKeyPreFix + "vip1", "原价39.00", "29.00", "1", "0", "2", true),
                new VipInfoModel(1, "12个月", APP.WinKeyPreFix + "vip12", "原价199.00", "99.00", "12", "0", "2", false),
                new VipInfoModel(2, "终身", APP.WinKeyPreFix + "vipforever", "原价399.00", "199.00", "1", "0", "2", false)
            };
            // Indexes run on from 3 to 6. Putting a product after the upgrade entry would change
            // which one VipView treats as the upgrade.
            SVipInfoModels = new Collection<VipInfoModel>()
            {
                new VipInfoModel(3, "1个月", APP.WinKeyPreFix + "svip1", "原价59.00", "49.00", "1", "0", "3", true),
                new VipInfoModel(4, "12个月", APP.WinKeyPreFix + "svip12", "原价299.00", "199.00", "12", "0", "3", false),
                new VipInfoModel(5, "终身", APP.WinKeyPreFix + "svipforever", "原价599.00", "299.00", "1", "0", "3", false),
                new VipInfoModel(6, "升级svip", APP.WinKeyPreFix + "upsvip", "原价30.00", "20.00", "1", "0", "4", false)
            };
            // Pack indexes restart at 0, and the textsize argument carries the character count,
            // such as "100000" for 10万字符. Prices such as "9.90" keep two decimals for the split on
            // '.'.
            CharacterPackInfoModels = new Collection<VipInfoModel>()
            {
                new VipInfoModel(0, "10万字符", APP.WinKeyPreFix + "text10", "原价19.00", "9.90", "1", "100000", "5", true),
                new VipInfoModel(1, "50万字符", APP.WinKeyPreFix + "text50", "原价79.00", "39.00", "1", "500000", "5", false),
                new VipInfoModel(2, "200万字符", APP.WinKeyPreFix + "text200", "原价259.00", "129.00", "1", "2000000", "5", false)
            };
        }
    }
}
