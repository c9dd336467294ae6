/*
 * Carries one anchor's data as plain properties, filled argument by argument in constructor order.
 * Flags such as isCollected, isPlaying and issvip are strings; only isSelected is a bool.
 */
using System.Collections.ObjectModel;

namespace ralrinia.Models
{
    /// <summary>
    /// 配音主播
    /// </summary>
    public class DubbingAnchorModel
    {
        public DubbingAnchorModel(string id, string name, string vaild, string url, string desc, string country, string price, string gender, string type,
            string lg, string character, string icon, string tag, string issvip, ObservableCollection<DubbingAnchorSampleModel> samples,
            bool isSelected, string isCollected, string isPlaying)
        {
            this.id = id;
            this.name = name;
            this.vaild = vaild;
            this.url = url;
            this.desc = desc;
            this.country = country;
            this.price = price;
            this.gender = gender;
            this.type = type;
            this.lg = lg;
            this.character = character;
            this.icon = icon;
            this.tag = tag;
            this.issvip = issvip;
            this.samples = samples;
            this.isSelected = isSelected;
            this.isCollected = isCollected;
            this.isPlaying = isPlaying;
        }

        public string id { get; set; }
        public string name { get; set; }
        public string vaild { get; set; }
        /// <summary>
        /// 试听音频
        /// </summary>
        public string url { get; set; }
        public string desc { get; set; }
        public string country { get; set; }
        public string price { get; set; }
        public string gender { get; set; }
        /// <summary>
        /// 所在类别
        /// </summary>
        public string type { get; set; }
        public string lg { get; set; }
        public string character { get; set; }
        public string icon { get; set; }
        public string tag { get; set; }
        public string issvip { get; set; }
        /// <summary>
        /// 情感样音, only in category "9"
        /// </summary>
        public ObservableCollection<DubbingAnchorSampleModel> samples { get; set; }
        /// <summary>
        /// This class raises no change notifications, so a bound view does not see later
        /// assignments to this or any other property.
        /// </summary>
        public bool isSelected { get; set; }
        public string isCollected { get; set; }
        public string isPlaying { get; set; }
    }
}
