using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NCS36510;
using Xunit;

namespace Program.Tests
{
    // Reading, writing and automatically setting the user trims from the user-trim tab.
    [Collection("board")]
    public class UserTrimTests
    {
        private readonly BoardFixture board;
        private readonly Window window;

        public UserTrimTests(BoardFixture board)
        {
            this.board = board;
            window = new Window(board);
        }

        // A value the board does not hold yet ("-": none); one byte, as the test-mode tab's trims are.
        private string Other(int type, int digits)
        {
            // Parses the held trim as hex, with "-" read as 0, adds one and keeps the low byte,
            // then pads to the field's digit count. For example, 0000001A becomes 0000001B, and
            // the MAC address 0123456789ABCDEF becomes 00000000000000F0.
            return ((Convert.ToUInt64(board.Trim(type).Replace("-", "0"), 16) + 1) & 0xFF).ToString("X" + digits);
        }

        private int TrimWrites()
        {
            return board.State("board.log").Split('\n').Count(line => line.Contains("set user trim"));
        }

        // Fills the fields, clicks the button and runs the window until done holds.
        private void Click(Action fill, string handler, Func<bool> done)
        {
            window.Run(() =>
            {
                fill();
                window.Click(handler);
                window.Pump(done);
            });
        }

        [Fact]
        public void ReadTrimsShowsTheBoardsFiveTrims()
        {
            string[] names = { "macAddressValueUT", "kExtCrystalValueUT", "mExtCrystalValueUT", "rssiOffsetValueUT", "txTuneValueUT" };
            string[] shown = null;

            Click(() => { }, "readTrimsUT_Click", () =>
            {
                shown = names.Select(name => window.Field<TextBox>(name).Text).ToArray();
                // A non-empty fifth field, TX tune, is taken as the end of the read. The fields
                // are captured inside the window thread.
                return shown[4] != "";
            });

            // The boxes must show trims 0 to 4 exactly as trims.txt spells them.
            Assert.Equal(Enumerable.Range(0, 5).Select(board.Trim), shown);
        }

        // A read that the board does not answer within 5 s leaves its field empty.
        [Fact]
        public void ReadTrimsFromABoardThatStopsAnsweringShowsNoEarlierValue()
        {
            window.Run(() =>
            {
                TextBox mac = window.Field<TextBox>("macAddressValueUT");
                TextBox txTune = window.Field<TextBox>("txTuneValueUT");
                window.Click("readTrimsUT_Click");
                window.Pump(() => txTune.Text != "");
                // The boxes are cleared after a first good read, so any value seen later comes
                // from the second read.
                mac.Text = txTune.Text = "";

                board.Signal("STOP");
                try
                {
                    // The MAC address read waits 5 s; the board answers both reads after 6 s.
                    using (new System.Threading.Timer(state => board.Signal("CONT"), null, 6000, Timeout.Infinite))
                    {
                        window.Click("readTrimsUT_Click");
                        window.Pump(() => txTune.Text != "");
                    }
                }
                finally
                {
                    board.Signal("CONT");
                }

                // The MAC field must stay empty, because its answer came after the wait ended.
                Assert.Equal("", mac.Text);
                // The board's late answer to the MAC address read is no other trim's value.
                Assert.Equal(Enumerable.Range(1, 4).Select(board.Trim), new[] { "kExtCrystalValueUT", "mExtCrystalValueUT", "rssiOffsetValueUT", "txTuneValueUT" }.Select(name => window.Field<TextBox>(name).Text));
            });
        }

        [Theory]
        [InlineData("setUserTrim_Click", "macAddressValueUT", 0, 16)]
        [InlineData("kExtCrystalSetUT_Click", "kExtCrystalValueUT", 1, 8)]
        public void SetWritesTheTrimAndReportsTheBoardsAnswer(string handler, string field, int type, int digits)
        {
            string value = Other(type, digits);

            Click(() => window.Field<TextBox>(field).Text = value, handler, () => window.Boxes.Count > 0);

            Assert.Equal(value, board.Trim(type));
            Assert.Equal("UserTrim: ----------- Set User Trim Confirm SUCCESS 01---------- \n ", Assert.Single(window.Boxes));
        }

        [Theory]
        [InlineData("setUserTrim_Click", "macAddressValueUT", "12G", 16)]
        [InlineData("setUserTrim_Click", "macAddressValueUT", "0123456789ABCDEG", 16)]
        [InlineData("kExtCrystalSetUT_Click", "kExtCrystalValueUT", "0123456789ABCDEF", 8)]
        public void SetWithAnInvalidValueTellsTheUserAndSendsNothing(string handler, string field, string value, int digits)
        {
            int before = TrimWrites();

            // Each case is malformed for its field: a non-hex G, or 16 digits where the crystal
            // field takes 8. The handler must show the invalid-value box without writing.
            Click(() => window.Field<TextBox>(field).Text = value, handler, () => window.Boxes.Count > 0);
            Thread.Sleep(500); // time for a write, were one sent

            Assert.Equal("InvalidUserTrim: The value must be " + digits + " hex digits.", Assert.Single(window.Boxes));
            Assert.Equal(before, TrimWrites());
        }

        [Fact]
        public void AutomaticTrimSetsTheFourTrimsAndClosesItsDialog()
        {
            string[] names = { "kExtCrystalValueUT", "mExtCrystalValueUT", "rssiOffsetValueUT", "txTuneValueUT" };
            // Each of the four trims gets a fresh 8-digit value derived from what the board holds.
            string[] values = Enumerable.Range(1, 4).Select(type => Other(type, 8)).ToArray();

            // The pump ends when the form's prompt dialog reports it is finished; all four trims
            // must then match the values filled in.
            Click(() =>
            {
                for (int i = 0; i < 4; i++)
                    window.Field<TextBox>(names[i]).Text = values[i];
            }, "autoTrimUT_Click", () => window.Field<autoUserTrimPrompt>("prompt").isFinished());

            Assert.Equal(values, Enumerable.Range(1, 4).Select(board.Trim));
        }
    }
}
