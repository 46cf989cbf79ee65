/*
 * Drives Form1 end to end through Ui. Each test starts from NewForm1, which empties the task store
 * and writes the runner path into the private registry. The test then sets the form's private
 * controls by reflection and clicks its buttons. Ui.Answer answers, in order, the windows each
 * click opens, and the messages seen are compared with the expected Japanese strings. Registered
 * tasks are checked by reading the plain-text files the stub scheduler writes under Ui.Store, so
 * the expected lines follow its Kind= and Name=value layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SkyScheduler.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void StartShowsTheDailyPanelOnlyWhenTheRunnerIsRegistered()
        {
            using (Form1 form = Ui.NewForm1())
            {
                Assert.IsType<DailyControl>(Ui.Get<Panel>(form, "panelDetail").Controls[0]);
            }
            // Removing ExePath sends Program.Main down its missing-runner path; the next NewForm1
            // writes the value back.
            Registry.LocalMachine.OpenSubKey(@"SOFTWARE\EAST\SkyLink", true).DeleteValue("ExePath");
            MethodInfo main = typeof(Form1).Assembly.GetType("SkyScheduler.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);

            // Every window Main opens is closed by the answer, and the assertion expects exactly
            // one: the not-found message.
            List<string> seen = Ui.Answer(() => main.Invoke(null, null), f => f.Close());

            Assert.Equal(new[] { "SkyLinkが見つかりません。" }, seen);
        }

        [Fact]
        public void ChoosingTheMacroFileSetsItsPathAndTheTaskName()
        {
            string macro = Path.Combine(Ui.Home, "daily.slm");
            File.WriteAllText(macro, "");
            using (Form1 form = Ui.NewForm1())
            {
                Ui.Answer(() => Ui.Click(form, "buttonOpenMacro"), f =>
                {
                    // The only DropDown-style combo box is taken as the file-name box of the open
                    // dialog; typing the full path and pressing Open hands it back.
                    Ui.All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = macro;
                    Ui.All<Button>(f).First(b => b.Text.Contains("Open")).PerformClick();
                });

                Assert.Equal(macro, Ui.Get<TextBox>(form, "macroFileName").Text);
                // The task name is the macro file name without its .slm extension, so daily.slm
                // gives daily.
                Assert.Equal("daily", Ui.Get<TextBox>(form, "taskName").Text);
            }
        }

        [Fact]
        public void RegisterStoresTheTriggerOfTheChosenKindAndTheRunnerWithTheMacro()
        {
            using (Form1 form = Ui.NewForm1())
            {
                Panel detail = Ui.Get<Panel>(form, "panelDetail");
                // Date and time come from separate pickers: 2027-01-15 plus 9.5 hours gives the
                // StartBoundary 2027-01-15T09:30:00 below, written in the stub's sortable "s"
                // format.
                Ui.Get<DateTimePicker>(form, "dtpRunDate").Value = new DateTime(2027, 1, 15);
                Ui.Get<DateTimePicker>(form, "dtpRunTime").Value = DateTime.Today.AddHours(9.5);
                Ui.Get<NumericUpDown>(detail.Controls[0], "numInterval").Value = 3;
                string daily = Ui.Register(form, "daily");
                // DaysInterval comes before StartBoundary because reflection lists the subclass
                // property first. The "\n" separators assume a Unix newline from AppendLine.
                Assert.Contains("Kind=DailyTrigger\nDaysInterval=3\nStartBoundary=2027-01-15T09:30:00\n", daily);
                // Path and Arguments are stored in quotes: the registered ExePath and the macro
                // file set by Register.
                Assert.Contains("Kind=ExecAction\nPath=\"" + Ui.Repo + "/stubs/skylink\"\nArguments=\"" + Ui.Home + "/daily.slm\"\n", daily);

                Ui.Get<RadioButton>(form, "radioWeekly").Checked = true;
                // Checking a kind's radio button replaces the detail panel's content with that
                // kind's control, so exactly one control remains.
                WeeklyControl weekly = Assert.IsType<WeeklyControl>(Assert.Single(detail.Controls));
                Ui.Get<CheckBox>(weekly, "chkMon").Checked = true;
                Ui.Get<CheckBox>(weekly, "chkFri").Checked = true;
                // Monday|Friday prints as "Monday, Friday" through the flags enum's ToString.
                // WeeksInterval=1 comes from the form, since the stub starts it at 0.
                Assert.Contains("Kind=WeeklyTrigger\nWeeksInterval=1\nDaysOfWeek=Monday, Friday\n", Ui.Register(form, "weekly"));

                Ui.Get<RadioButton>(form, "radioMonthly").Checked = true;
                MonthlyControl monthly = Assert.IsType<MonthlyControl>(Assert.Single(detail.Controls));
                Ui.Get<NumericUpDown>(monthly, "numDay").Value = 20;
                // The one-element day array is joined with commas, giving just 20.
                Assert.Contains("Kind=MonthlyTrigger\nDaysOfMonth=20\nMonthsOfYear=AllMonths\n", Ui.Register(form, "monthly"));

                Ui.Get<RadioButton>(monthly, "radioWeek").Checked = true;
                // Week index 4 and day index 2 are stored as LastWeek and Wednesday, as the
                // expected text shows.
                Ui.Get<ComboBox>(monthly, "cboWeek").SelectedIndex = 4;
                Ui.Get<ComboBox>(monthly, "cboDayOfWeek").SelectedIndex = 2;
                Assert.Contains("Kind=MonthlyDOWTrigger\nWeeksOfMonth=LastWeek\nDaysOfWeek=Wednesday\nMonthsOfYear=AllMonths\n", Ui.Register(form, "byweek"));
            }
        }

        [Fact]
        public void RegisterWithoutMacroFileStoresNothing()
        {
            using (Form1 form = Ui.NewForm1())
            {
                // Without a macro file, the only window is the error, answered with OK, and the
                // store folder is never created.
                List<string> seen = Ui.Answer(() => Ui.Click(form, "btn_Regist"), Ui.Press(DialogResult.OK));

                Assert.Equal(new[] { "マクロファイルを指定してください。" }, seen);
                Assert.False(Directory.Exists(Ui.Store));
            }
        }

        [Fact]
        public void RegisterOverAnExistingNameAsksAndOnlyYesReplacesIt()
        {
            using (Form1 form = Ui.NewForm1())
            {
                Ui.Register(form, "task");
                // The interval changes after the first registration, so the file's DaysInterval
                // shows whether a later registration overwrote it.
                Ui.Get<NumericUpDown>(Ui.Get<Panel>(form, "panelDetail").Controls[0], "numInterval").Value = 2;
                string file = Path.Combine(Ui.Store, "task");

                // Answering No to the overwrite question leaves the first registration's
                // DaysInterval=1 in place.
                List<string> seen = Ui.Answer(() => Ui.Click(form, "btn_Regist"), Ui.Press(DialogResult.No));
                Assert.Equal(new[] { "タスク「task」は既に存在します。" + Environment.NewLine + "上書きしますか？" }, seen);
                Assert.Contains("DaysInterval=1", File.ReadAllText(file));

                // After Yes, the second window is the success message and the file holds the new
                // interval.
                seen = Ui.Answer(() => Ui.Click(form, "btn_Regist"), Ui.Press(DialogResult.Yes), Ui.Press(DialogResult.OK));
                Assert.Equal("タスクを登録しました。", seen[1]);
                Assert.Contains("DaysInterval=2", File.ReadAllText(file));
            }
        }

        [Fact]
        public void ConsoleButtonStartsTheTaskSchedulerConsole()
        {
            string bin = Path.Combine(Ui.Home, "bin");
            string started = Path.Combine(Ui.Home, "console-started");
            Directory.CreateDirectory(bin);
            // A script named taskschd.msc, made executable and put first on PATH, touches the
            // marker file when the button launches it.
            File.WriteAllText(Path.Combine(bin, "taskschd.msc"), "#!/bin/sh\ntouch " + started + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "taskschd.msc")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (Form1 form = Ui.NewForm1())
                {
                    Ui.Click(form, "btn_runtask");
                }
                // The form does not wait for the launched program, so the marker is polled up to
                // 100 times at 100 ms, about ten seconds.
                Assert.True(Ui.WaitFor(() => File.Exists(started)));
            }
            finally
            {
                // PATH is restored even when the assertion fails, because later tests run in the
                // same process.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void CloseButtonClosesTheWindow()
        {
            Form1 form = Ui.NewForm1();

            Ui.Click(form, "btn_close");

            Assert.True(form.IsDisposed);
        }
    }
}
