/*
 * Supplies the daily schedule detail: a single spin box whose value, 1 to 365, is read back
 * through Interval as the number of days between runs.
 */
using System.Windows.Forms;

namespace SkyScheduler
{
    public class DailyControl : UserControl
    {
        private Label lblInterval;
        private NumericUpDown numInterval;
        private Label lblUnit;

        public DailyControl()
        {
            InitializeControls();
        }

        private void InitializeControls()
        {
            lblInterval = new Label();
            lblInterval.Text = "間隔(&C)";
            lblInterval.AutoSize = true;
            lblInterval.Left = 20;
            lblInterval.Top = 30;

            // The bounds keep Interval within 1 to 365, so the later cast to short for the daily
            // trigger's day interval cannot overflow.
            numInterval = new NumericUpDown();
            numInterval.Minimum = 1;
            numInterval.Maximum = 365;
            numInterval.Value = 1;
            numInterval.Left = 90;
            numInterval.Top = 25;
            numInterval.Width = 80;

            lblUnit = new Label();
            lblUnit.Text = "日";
            lblUnit.AutoSize = true;
            lblUnit.Left = 180;
            lblUnit.Top = 30;

            this.Controls.Add(lblInterval);
            this.Controls.Add(numInterval);
            this.Controls.Add(lblUnit);
        }

        /// <summary>
        /// Truncates the decimal spin-box value to int; with no decimal places set, it holds whole
        /// numbers only.
        /// </summary>
        public int Interval
        {
            get { return (int)numInterval.Value; }
        }
    }
}
