/*
 * Holds one anchor category exactly as given to its constructor. Nothing is checked or copied, so
 * anchors is the very collection the caller passed.
 */
using System.Collections.ObjectModel;

namespace ralrinia.Models
{
    /// <summary>
    /// 主播类别
    /// </summary>
    public class AnchorTpyeModel
    {
        public AnchorTpyeModel(string id, string name, string type, string tag, ObservableCollection<DubbingAnchorModel> anchors, string remark)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.tag = tag;
            this.anchors = anchors;
            this.remark = remark;
        }

        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Anchors carry this value in their own type field, as the tests check for "1" and "10".
        /// </summary>
        public string type { get; set; }
        public string tag { get; set; }
        public ObservableCollection<DubbingAnchorModel> anchors { get; set; }
        /// <summary>
        /// "1": the anchors carry emotional samples
        /// </summary>
        public string remark { get; set; }
    }
}
