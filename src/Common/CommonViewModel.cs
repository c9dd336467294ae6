/*
 * Supplies three fixed sample texts through Templates, an observable collection created with each
 * view model, so added or removed entries raise change notifications.
 */
using System.Collections.ObjectModel;
using ralrinia.Models;

namespace ralrinia.Common
{
    public class CommonViewModel : ViewModelBase
    {
        /// <summary>
        /// 示例文本
        /// </summary>
        public ObservableCollection<TemplateModel> Templates { get; set; } = new ObservableCollection<TemplateModel>()
        {
            new TemplateModel("欢迎光临本店，今天全场商品八折优惠，买二送一，先到先得！"),
            new TemplateModel("各位旅客请注意，开往北京的列车即将进站，请带好随身物品，按顺序排队上车。"),
            new TemplateModel("从前有一座山，山上有一座庙，庙里有一个老和尚在给小和尚讲故事。")
        };
    }
}
