/*
 * Holds one emotional sample of an anchor, with the anchor's id, name and icon copied in. This
 * lets a sample be shown on its own, as the main window does with "anchorName - name".
 */
namespace ralrinia.Models
{
    /// <summary>
    /// 情感主播的样音
    /// </summary>
    public class DubbingAnchorSampleModel
    {
        public DubbingAnchorSampleModel(string degree, string desc, string name, string style, string url, string anchorId, string anchorName, string anchorIcon, string imagePath)
        {
            this.degree = degree;
            this.desc = desc;
            this.name = name;
            this.style = style;
            this.url = url;
            this.anchorId = anchorId;
            this.anchorName = anchorName;
            this.anchorIcon = anchorIcon;
            this.imagePath = imagePath;
        }

        public string degree { get; set; }
        public string desc { get; set; }
        public string name { get; set; }
        public string style { get; set; }
        public string url { get; set; }
        public string anchorId { get; set; }
        public string anchorName { get; set; }
        public string anchorIcon { get; set; }
        public string imagePath { get; set; }
    }
}
