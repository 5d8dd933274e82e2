/*
 * A wait dialog whose 0–500 progress bar is handed to the caller through getProgressBar; the
 * caller advances it and calls checkToContinue, which closes the form and marks it finished.
 */
using System.Windows.Forms;

namespace NCS36510
{
    public partial class autoUserTrimPrompt : Form
    {
        private bool finished = false;

        public autoUserTrimPrompt()
        {
            InitializeComponent();
            progressBar.Maximum = 500;
            progressBar.Minimum = 0;
        }

        public bool isFinished()
        {
            return finished;
        }

        public ProgressBar getProgressBar()
        {
            return progressBar;
        }

        public void disable()
        {
            this.Enabled = false;
        }

        public void checkToContinue()
        {
            // Closing starts at 490 rather than the 500 maximum, so a value of 495 already ends
            // the wait.
            if (progressBar.Value >= 490)
            {
                finished = true;
                Close();
            }
        }
    }
}
