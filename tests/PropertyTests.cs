using System.Collections.Generic;
using UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The property panel's items: how a string item (UI.PropertyItemString) reaches the element in
    /// input mode and in change mode, and how numbers convert between the stored and shown value.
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

        [Fact]
        public void Real_item_stores_the_entered_value_times_Multiple()
        {
            // 1.005 x 1000 is 1004.9999999999999 in double; it is stored as 1005
            var item = new PropertyItemIntReal("長さ") { Multiple = 1000, GetObjectValue = () => 0 };
            item.ValueUI = 1.005;
            Assert.Equal(1005, item.ValueDB);
        }

        [Fact]
        public void Copy_for_action_reads_its_value()
        {
            var copy = (PropertyItem<int, int>)new PropertyItemInt("本数") { GetObjectValue = () => 7 }.CopyForAction();
            Assert.Equal(7, copy.ValueUI);
        }
    }
}
