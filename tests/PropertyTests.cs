using System.Collections.Generic;
using UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The property panel's string item (UI.PropertyItemString): how a value reaches the element in
    /// input mode and in change mode.
    /// </summary>
    public class PropertyTests
    {
        [Fact]
        public void String_item_writes_at_once_in_input_mode_and_on_UpdateSource_otherwise()
        {
            string stored = "壁A";
            var written = new List<string>();
            bool input = false;
            var changes = new List<string>();
            var item = new PropertyItemString("荷重名称")
            {
                GetObjectValue = () => stored,
                SetObjectValue = (val) => { written.Add(val); stored = val; },
                IsModeInput = () => input,
                PropertyChange = (name) => changes.Add(name),
            };

            // Nothing set here yet: the element's value is read, and nothing is written back.
            Assert.Equal("壁A", item.ValueDB);
            Assert.False(item.UpdateSource());

            // Change mode: the value is kept until UpdateSource.
            item.TextBoxValue = "壁B";
            Assert.Empty(written);
            Assert.Contains("PropertyChanged_荷重名称", changes);
            Assert.True(item.UpdateSource());
            Assert.Equal(new[] { "壁B" }, written);

            // Input mode: the element is written at once.
            input = true;
            item.TextBoxValue = "壁C";
            Assert.Equal("壁C", stored);
        }
    }
}
