using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Program.Tests
{
    // The oscillator test mode on the form's test-mode tab.
    [Collection("board")]
    public class TestModeTests
    {
        private readonly BoardFixture board;
        private readonly Window window;

        public TestModeTests(BoardFixture board)
        {
            this.board = board;
            window = new Window(board);
        }

        [Theory]
        [InlineData("kHzRadioTM", 1, "32kHz")]
        [InlineData("mHzRadioTM", 2, "32MHz")]
        public void TestModeShowsTheTrimSetsItAndUnlocksTheTabs(string radio, int trimType, string oscillator)
        {
            int current = Convert.ToInt32(board.Trim(trimType), 16);
            // Picks a trim different from the one the board holds: 0x1F, or 0x2E when 0x1F is
            // current. The final check can then prove the write happened.
            int chosen = current == 0x1F ? 0x2E : 0x1F;

            window.Run(() =>
            {
                ComboBox trims = window.Field<ComboBox>("trimValueTM");
                window.Field<RadioButton>(radio).Checked = true;

                window.Click("enableTestModeAsync");
                window.Pump(() => trims.Enabled && board.State("testmode.txt").Contains(oscillator + " enabled 1"));

                // The combo box's index is the trim itself, so enabling the test mode must select
                // the board's current trim. The flash and user-trim tabs stay locked while the
                // mode is on.
                Assert.Equal(current, trims.SelectedIndex);
                Assert.False(window.Field<TabPage>("flashProgram").Enabled);
                Assert.False(window.Field<TabPage>("userTrimTab").Enabled);

                // The set reports the board's answer in a message box.
                trims.SelectedIndex = chosen;
                window.Click("setValueTM_Click");
                window.Pump(() => window.Boxes.Count > 0);

                window.Click("disableTrimTM_Click");
                window.Pump(() => board.State("testmode.txt").Contains(oscillator + " enabled 0"));

                Assert.False(trims.Enabled);
                Assert.True(window.Field<TabPage>("flashProgram").Enabled);
                Assert.True(window.Field<TabPage>("userTrimTab").Enabled);
            });

            // Exactly one message box was shown, the set confirm, and the board now holds the
            // chosen trim.
            Assert.Equal("UserTrim: ----------- Set User Trim Confirm SUCCESS 01---------- \n ", Assert.Single(window.Boxes));
            Assert.Equal(chosen, Convert.ToInt32(board.Trim(trimType), 16));
        }
    }
}
