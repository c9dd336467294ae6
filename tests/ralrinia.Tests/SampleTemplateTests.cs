/*
 * Checks that assigning a template's content to Delegate_Text.Send passes that same text to a
 * Sended subscriber before the assignment returns.
 */
using ralrinia.Common;
using Xunit;

namespace ralrinia.Tests
{
    public class SampleTemplateTests
    {
        [Fact]
        public void ChosenTemplateTextReachesTheListenerAtOnce()
        {
            // Index 1 needs at least two templates.
            var template = new CommonViewModel().Templates[1];
            string received = null;
            Delegate_Text.Sended += text => received = text;

            Delegate_Text.Send = template.content;

            Assert.Equal(template.content, received);
        }
    }
}
