namespace ralrinia.Models
{
    /// <summary>
    /// 会员、超级会员、字符包商品
    /// </summary>
    public class VipInfoModel
    {
        public VipInfoModel(int index, string title, string productId, string price, string promotionPrice, string quantity, string textsize, string productType, bool isSelected)
        {
            this.index = index;
            this.title = title;
            this.productId = productId;
            this.price = price;
            this.promotionPrice = promotionPrice;
            this.quantity = quantity;
            this.textsize = textsize;
            this.productType = productType;
            this.isSelected = isSelected;
        }

        /// <summary>
        /// 0-2 会员, 3-6 超级会员; 字符包 from 0
        /// </summary>
        public int index { get; set; }
        public string title { get; set; }
        public string productId { get; set; }
        /// <summary>
        /// 原价, written like "原价99.00"
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 现价, written like "69.00"
        /// </summary>
        public string promotionPrice { get; set; }
        public string quantity { get; set; }
        public string textsize { get; set; }
        /// <summary>
        /// 2 会员, 3 超级会员, 4 升级超级会员, 5 字符包
        /// </summary>
        public string productType { get; set; }
        public bool isSelected { get; set; }
    }
}
