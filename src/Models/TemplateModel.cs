/*
 * Wraps one sample text in content, so a list of texts can be bound.
 */
namespace ralrinia.Models
{
    /// <summary>
    /// 示例文本
    /// </summary>
    public class TemplateModel
    {
        public TemplateModel(string content)
        {
            this.content = content;
        }

        public string content { get; set; }
    }
}
