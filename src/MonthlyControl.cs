/*
 * Supplies the monthly schedule detail with two exclusive modes: a fixed day of the month from 1
 * to 31, or a week of the month paired with a weekday. The mode's radio buttons enable only the
 * inputs of the active mode. Callers read IsDayMode first, then either Day or WeekNumber and
 * SelectedDayOfWeek.
 */
using System;
using System.Windows.Forms;

namespace SkyScheduler
{
    public class MonthlyControl : UserControl
    {
        private RadioButton radioDay;
        private NumericUpDown numDay;

        private RadioButton radioWeek;
        private ComboBox cboWeek;
        private ComboBox cboDayOfWeek;

        public MonthlyControl()
        {
            InitializeControls();

            // Both radio buttons share this control as parent, so WinForms keeps them mutually
            // exclusive and each switch raises CheckedChanged.
            radioDay.CheckedChanged += new EventHandler(RadioChanged);

            radioWeek.CheckedChanged += new EventHandler(RadioChanged);

            // Applies the initial state, with radioDay checked, so the week combo boxes start
            // disabled.
            UpdateControlState();
        }

        private void InitializeControls()
        {
            // 日付指定

            radioDay = new RadioButton();
            radioDay.Text = "日付指定";
            radioDay.Left = 20;
            radioDay.Top = 20;
            radioDay.Checked = true;

            numDay = new NumericUpDown();
            numDay.Left = 150;
            numDay.Top = 18;
            numDay.Minimum = 1;
            // Day 31 is accepted as is; numDay does not check it against a particular month's
            // length.
            numDay.Maximum = 31;

            
            // 第○週指定

            radioWeek = new RadioButton();
            radioWeek.Text = "第○週指定";
            radioWeek.Left = 20;
            radioWeek.Top = 60;

            cboWeek = new ComboBox();
            cboWeek.Left = 150;
            cboWeek.Top = 58;
            cboWeek.Width = 100;
            cboWeek.Items.AddRange(new object[] {
                "第1週",
                "第2週",
                "第3週",
                "第4週",
                "第5週"
            });
            // Preselecting both combos keeps WeekNumber and SelectedDayOfWeek defined before the
            // user picks anything.
            cboWeek.SelectedIndex = 0;

            cboDayOfWeek = new ComboBox();
            cboDayOfWeek.Left = 270;
            cboDayOfWeek.Top = 58;
            cboDayOfWeek.Width = 100;
            // The order, Monday first, must match the index switch in SelectedDayOfWeek.
            cboDayOfWeek.Items.AddRange(new object[] {
                "月曜日",
                "火曜日",
                "水曜日",
                "木曜日",
                "金曜日",
                "土曜日",
                "日曜日"
            });
            cboDayOfWeek.SelectedIndex = 0;

            
            // コントロール追加

            this.Controls.Add(radioDay);
            this.Controls.Add(numDay);

            this.Controls.Add(radioWeek);
            this.Controls.Add(cboWeek);
            this.Controls.Add(cboDayOfWeek);
        }

        private void RadioChanged(object sender, EventArgs e)
        {
            UpdateControlState();
        }

        private void UpdateControlState()
        {
            numDay.Enabled = radioDay.Checked;

            cboWeek.Enabled = radioWeek.Checked;
            cboDayOfWeek.Enabled = radioWeek.Checked;
        }

        
        public bool IsDayMode
        {
            get { return radioDay.Checked; }
        }

        public int Day
        {
            get { return (int)numDay.Value; }
        }

        public int WeekNumber
        {
            // Converts the 0-based index to a 1-based week number; for example, 第5週 at index 4
            // gives 5.
            get { return cboWeek.SelectedIndex + 1; }
        }

        public DayOfWeek SelectedDayOfWeek
        {
            get
            {
                // Maps by position, with Monday at 0. Index 6 and any unmatched index, including
                // -1, return Sunday.
                switch (cboDayOfWeek.SelectedIndex)
                {
                    case 0: return DayOfWeek.Monday;
                    case 1: return DayOfWeek.Tuesday;
                    case 2: return DayOfWeek.Wednesday;
                    case 3: return DayOfWeek.Thursday;
                    case 4: return DayOfWeek.Friday;
                    case 5: return DayOfWeek.Saturday;
                    default: return DayOfWeek.Sunday;
                }
            }
        }
    }
}
