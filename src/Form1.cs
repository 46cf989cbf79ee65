/*
 * Collects a macro file, a task name, a start date and time, and a daily, weekly or monthly
 * recurrence, then registers a Windows Task Scheduler task that runs the SkyLink executable with
 * that macro. The radio buttons swap one of three detail controls into panelDetail. CreateModel
 * reads the visible control into a ScheduleModel, and btn_Regist_Click turns that model into a
 * trigger. It adds an action that starts the SkyLink path read from the registry with the quoted
 * macro path, and stores the task in the \SkyLink folder. Construction throws when no SkyLink path
 * is registered, so the form never appears in that case.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Text;
using Microsoft.Win32.TaskScheduler;

namespace SkyScheduler
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The three detail controls are created once and re-added to panelDetail on every switch,
        /// so values typed into one survive switching away and back.
        /// </summary>
        private DailyControl dailyControl;
        private WeeklyControl weeklyControl;
        private MonthlyControl monthlyControl;
        /// <summary>
        /// Stays false here and is copied into the list dialog each time it opens.
        /// </summary>
        private bool fEnableEdit;

        /// <summary>
        /// Each value matches one radio button; CreateModel picks the value from whichever button
        /// is checked.
        /// </summary>
        public enum ScheduleType
        {
            Daily,
            Weekly,
            Monthly
        }


        /// <summary>
        /// Only the members for the chosen Type are filled; the others keep their defaults, such as
        /// WeekNumber 0 for a fixed-day monthly schedule.
        /// </summary>
        public class ScheduleModel
        {
            public ScheduleType Type { get; set; }

            // 毎日
            public int DailyInterval { get; set; }

            // 毎週
            public List<DayOfWeek> WeeklyDays { get; set; }

            // 毎月
            public bool MonthlyByDay { get; set; }

            public int MonthlyDay { get; set; }

            /// <summary>
            /// Ranges from 1 to 5 when read from MonthlyControl; ToWhichWeek maps 5 to the last
            /// week of the month.
            /// </summary>
            public int WeekNumber { get; set; }

            public DayOfWeek MonthlyDayOfWeek { get; set; }

            // 実行時刻
            public DateTime RunTime { get; set; }
        }

        public Form1()
        {
            InitializeComponent();

            dailyControl = new DailyControl();
            weeklyControl = new WeeklyControl();
            monthlyControl = new MonthlyControl();
            fEnableEdit = false;

            // Starts the time picker at midnight, so the default start time is 00:00 on the chosen
            // date.
            dtpRunTime.Value = DateTime.Today;

            // All three buttons share one handler, which reacts only to the button that became
            // checked.
            radioDaily.CheckedChanged += new EventHandler(RadioChanged);
            radioWeekly.CheckedChanged += new EventHandler(RadioChanged);
            radioMonthly.CheckedChanged += new EventHandler(RadioChanged);

            // The handlers are already attached when this runs, so it fires RadioChanged and
            // places dailyControl in the panel before the form is shown.
            radioDaily.Checked = true;
            // Program.Main catches this exception and shows its message, so a missing SkyLink
            // registration ends the application instead of opening the form.
            if (string.IsNullOrEmpty(GetSkyLinkPath()))
                throw new Exception("SkyLinkが見つかりません。");
        }

        private void RadioChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            // CheckedChanged also fires on the button losing its check; skipping it rebuilds the
            // panel once per switch instead of twice.
            if (rb == null || rb.Checked == false)
                return;

            // Clear removes without disposing, which lets the field-held instances be added again
            // later.
            panelDetail.Controls.Clear();

            if (radioDaily.Checked)
            {
                panelDetail.Controls.Add(dailyControl);
            }
            else if (radioWeekly.Checked)
            {
                panelDetail.Controls.Add(weeklyControl);
            }
            else if (radioMonthly.Checked)
            {
                panelDetail.Controls.Add(monthlyControl);
            }
            // After Clear and one Add, the panel holds exactly one control, so index 0 is the one
            // just added.
            panelDetail.Controls[0].Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Reads only the detail control matching the checked radio button; any other state, for
        /// example a monthly selection while Daily is checked, is ignored.
        /// </summary>
        private ScheduleModel CreateModel()
        {
            ScheduleModel model = new ScheduleModel();

            if (radioDaily.Checked)
            {
                model.Type = ScheduleType.Daily;
                model.DailyInterval = dailyControl.Interval;
            }
            else if (radioWeekly.Checked)
            {
                model.Type = ScheduleType.Weekly;
                // Takes the list as WeeklyControl returns it; registration ORs its entries into
                // one day mask.
                model.WeeklyDays = weeklyControl.SelectedDays;
            }
            else
            {
                model.Type = ScheduleType.Monthly;
                // In day mode only MonthlyDay is set; otherwise WeekNumber and MonthlyDayOfWeek
                // are set instead.
                model.MonthlyByDay = monthlyControl.IsDayMode;

                if (monthlyControl.IsDayMode)
                {
                    model.MonthlyDay = monthlyControl.Day;
                }
                else
                {
                    model.WeekNumber = monthlyControl.WeekNumber;
                    model.MonthlyDayOfWeek = monthlyControl.SelectedDayOfWeek;
                }
            }

            // Only the time of day from this value matters at registration, where it is combined
            // with the date picker's date.
            model.RunTime = dtpRunTime.Value;

            return model;
        }


        /// <summary>
        /// Formats a model as text, one item per line, and shows it in a message box. For example,
        /// a monthly second-Tuesday schedule at 09:30 gives the lines 種類:Monthly, 第2週, Tuesday and
        /// 09:30.
        /// </summary>
        private void ShowSchedule(ScheduleModel model)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine(string.Format("種類:{0}", model.Type));

            switch (model.Type)
            {
                case ScheduleType.Daily:
                    sb.AppendLine(string.Format("間隔:{0}", model.DailyInterval));
                    break;

                case ScheduleType.Weekly:
                    // Writes one English day name per selected day, in list order.
                    foreach (DayOfWeek day in model.WeeklyDays)
                    {
                        sb.AppendLine(day.ToString());
                    }
                    break;

                case ScheduleType.Monthly:

                    if (model.MonthlyByDay)
                    {
                        sb.AppendLine(string.Format("{0}日", model.MonthlyDay));
                    }
                    else
                    {
                        sb.AppendLine(string.Format("第{0}週", model.WeekNumber));
                        sb.AppendLine(model.MonthlyDayOfWeek.ToString());
                    }
                    break;
            }
            // Shows the time in 24-hour form.
            sb.AppendLine(model.RunTime.ToString("HH:mm"));
            MessageBox.Show(sb.ToString());
        }


        private void buttonOpenMacro_Click(object sender, EventArgs e)
        {
            // Lists the .slm filter first, so macro files are shown by default, with an all-files
            // fallback.
            OpenFileDialog dialog = new OpenFileDialog
            {
                Title = "マクロファイルを選択してください",
                Filter = "マクロファイル (*.slm)|*.slm|すべてのファイル (*.*)|*.*",
                DefaultExt = ".slm",
                Multiselect = false
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                macroFileName.Text = dialog.FileName;
                // ※非表示にすると挙動が怪しいので、自動的にタスク名を
                // プログラムで設定し、使用時に正しければ残すし、修正の
                // 必要があれば修正する。
                // Defaults the task name to the macro file name without extension, e.g.
                // "daily.slm" becomes "daily"; the user may still edit it.
                taskName.Text = Path.GetFileNameWithoutExtension(macroFileName.Text);
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// SkyLinkのパスを取得
        /// </summary>
        private string GetSkyLinkPath()
        {
            // Starts empty so that a missing key or value falls through to the 64-bit lookup
            // below.
            string skyLinkPath = string.Empty;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\EAST\SkyLink"))
            {
                if (key != null)
                {
                    object value = key.GetValue("ExePath");
                    if (value != null)
                    {
                        skyLinkPath = value.ToString();
                    }
                }
            }
            // The first lookup uses the process's default registry view; for a 32-bit process that
            // can be the redirected view, so a second lookup reads the 64-bit view explicitly.
            if (skyLinkPath.Length > 0)
            {
                return skyLinkPath;
            }

            using (RegistryKey reg64 = RegistryKey.OpenBaseKey(
                            RegistryHive.LocalMachine,
                            RegistryView.Registry64)
                       .OpenSubKey(@"SOFTWARE\EAST\SkyLink"))
            {
                // Returns null when the key is missing in the 64-bit view. When the key exists but
                // has no ExePath value, the empty string is returned instead; callers test both
                // with IsNullOrEmpty.
                if (reg64 == null)
                {
                    Console.WriteLine("キーが見つかりません");
                    return null;
                }
                object value = reg64.GetValue("ExePath");
                if (value != null)
                {
                    skyLinkPath = value.ToString();
                }
                return skyLinkPath;
            }
        }

        /// <summary>
        /// Converts a .NET day to the Task Scheduler flag so several days can be ORed into one
        /// weekly mask.
        /// </summary>
        private DaysOfTheWeek ToDaysOfTheWeek(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Monday:
                    return DaysOfTheWeek.Monday;

                case DayOfWeek.Tuesday:
                    return DaysOfTheWeek.Tuesday;

                case DayOfWeek.Wednesday:
                    return DaysOfTheWeek.Wednesday;

                case DayOfWeek.Thursday:
                    return DaysOfTheWeek.Thursday;

                case DayOfWeek.Friday:
                    return DaysOfTheWeek.Friday;

                case DayOfWeek.Saturday:
                    return DaysOfTheWeek.Saturday;

                case DayOfWeek.Sunday:
                    return DaysOfTheWeek.Sunday;

                default:
                    // DayOfWeek has only the seven cases above; any other value maps to zero,
                    // which adds no day to the mask.
                    return default(DaysOfTheWeek);
            }
        }

        /// <summary>
        /// Maps the 1-based week number to the trigger's week flag. For example, 5 from 第5週 becomes
        /// LastWeek, so it fires in every month, including those with only four such weekdays.
        /// Values outside 1 to 5 fall back to FirstWeek.
        /// </summary>
        private WhichWeek ToWhichWeek(int weekNumber)
        {
            switch (weekNumber)
            {
                case 1: return WhichWeek.FirstWeek;
                case 2: return WhichWeek.SecondWeek;
                case 3: return WhichWeek.ThirdWeek;
                case 4: return WhichWeek.FourthWeek;
                case 5: return WhichWeek.LastWeek;
                default: return WhichWeek.FirstWeek;
            }
        }

        /// <summary>
        /// Same mapping as ToDaysOfTheWeek, except that unknown values fall back to Monday rather
        /// than to no day.
        /// </summary>
        private DaysOfTheWeek MonthlyToDaysOfTheWeek(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Monday:
                    return DaysOfTheWeek.Monday;

                case DayOfWeek.Tuesday:
                    return DaysOfTheWeek.Tuesday;

                case DayOfWeek.Wednesday:
                    return DaysOfTheWeek.Wednesday;

                case DayOfWeek.Thursday:
                    return DaysOfTheWeek.Thursday;

                case DayOfWeek.Friday:
                    return DaysOfTheWeek.Friday;

                case DayOfWeek.Saturday:
                    return DaysOfTheWeek.Saturday;

                case DayOfWeek.Sunday:
                    return DaysOfTheWeek.Sunday;

                default:
                    return DaysOfTheWeek.Monday;
            }
        }


        /// <summary>
        /// Order matters: an existing task is deleted only once overwrite is confirmed and the
        /// trigger, action and folder are prepared, so a failure before then keeps it.
        /// </summary>
        private void btn_Regist_Click(object sender, EventArgs e)
        {
            // マクロファイルの必須チェック
            if(macroFileName.TextLength == 0)
            {
                MessageBox.Show("マクロファイルを指定してください。");
                return;
            }
            string taskname = taskName.Text;
            ScheduleModel model = CreateModel();

            // タスクサービスに接続。マネージドオブジェクト参照生成。
            using (TaskService ts = new TaskService())
            {
                // タスク一覧から指定された名称のタスクを検索--->同名タスクの重複チェック
                Task myTask = ts.FindTask(taskname, true);
                // FindTask searches for the name as given, and a match may sit in any folder. That
                // task is later deleted from its own folder, while the new one always goes into
                // \SkyLink.
                if (myTask != null)
                {
                    // 確認ダイアログ表示
                    DialogResult diagresult = MessageBox.Show("タスク「" + taskname + "」は既に存在します。" +
                              System.Environment.NewLine + "上書きしますか？",
                              "確認",
                              MessageBoxButtons.YesNo,
                              MessageBoxIcon.Question,
                              MessageBoxDefaultButton.Button2);

                    // Button2 is the default here, so pressing Enter declines to overwrite.
                    if (diagresult == DialogResult.No)
                    {
                        return;
                    }
                }
                else
                {
                    // 確認ダイアログ表示
                    DialogResult diagresult = MessageBox.Show("タスクを登録します。よろしいですか？", "確認", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (diagresult == DialogResult.No)
                    {
                        return;
                    }
                }

            
                // タスク定義を新規作成
                TaskDefinition td = ts.NewTask();
                // The description is the task name followed by a fixed suffix.
                td.RegistrationInfo.Description = taskname + "マクロの実行";

                // Takes the date from the date picker and the time of day from the time picker.
                // For example, a chosen date at 09:30 gives a start boundary at 09:30 on that
                // date.
                DateTime runTime = dtpRunDate.Value.Date + dtpRunTime.Value.TimeOfDay;
                // 毎日
                
                if (model.Type == ScheduleType.Daily)
                {
                    td.Triggers.Add(new DailyTrigger
                    {
                        StartBoundary = runTime,
                        DaysInterval = (short)model.DailyInterval
                    });
                }
                // 毎週
                else if (model.Type == ScheduleType.Weekly)
                {
                    // Starts with no days set; each selected day is ORed in, so Monday and Friday
                    // give Monday | Friday.
                    DaysOfTheWeek days = new DaysOfTheWeek();

                    foreach (DayOfWeek day in model.WeeklyDays)
                    {
                        days |= ToDaysOfTheWeek(day);
                    }

                    // The weekly interval is fixed at every week; only the day set varies.
                    td.Triggers.Add(new WeeklyTrigger
                    {
                        StartBoundary = runTime,
                        WeeksInterval = 1,
                        DaysOfWeek = days
                    });
                }
                // 毎月
                
                
                else if (model.Type == ScheduleType.Monthly)
                {
                    // Fixed-day mode fires on day MonthlyDay of every month; the other mode fires
                    // on the chosen weekday of the chosen week of every month.
                    if (monthlyControl.IsDayMode)
                    {
                        td.Triggers.Add(new MonthlyTrigger
                        {
                            StartBoundary = runTime,
                            DaysOfMonth = new[] { model.MonthlyDay },
                            MonthsOfYear = MonthsOfTheYear.AllMonths
                        });
                    }
                    else
                    {
                        td.Triggers.Add(new MonthlyDOWTrigger
                        {
                            StartBoundary = runTime,
                            WeeksOfMonth = ToWhichWeek(model.WeekNumber),
                            DaysOfWeek = MonthlyToDaysOfTheWeek(model.MonthlyDayOfWeek),
                            MonthsOfYear = MonthsOfTheYear.AllMonths
                        });
                    }
                }

                // SkyLinkパスの取得
                string skyLinkPath = GetSkyLinkPath();
                // The path is read again here, not reused from construction, and an empty result
                // stops registration before the action is added. The action quotes both the
                // executable path and the macro path, so paths with spaces stay single arguments.
                if (string.IsNullOrEmpty(skyLinkPath))
                {
                    MessageBox.Show("SkyLinkが見つかりません。");
                    return;
                }

                // 実行ファイルを追加
                td.Actions.Add(new ExecAction(
                        $"\"{skyLinkPath}\"",
                        $"\"{macroFileName.Text}\"",
                        null
                    ));

                // タスクスケジューラに登録
                TaskFolder parentFolder = ts.GetFolder(@"\SkyLink");
                // The folder is created only when the lookup yields null, and a second null check
                // stops registration if creation also fails.
                if (parentFolder == null)
                {
                    parentFolder = ts.RootFolder.CreateFolder("SkyLink", null, true);
                }
                if (parentFolder == null)
                {
                    MessageBox.Show("タスクスケジューラにSkyLinkフォルダーを作成できません","エラー");
                    return;
                }
                //　--->はいならば既存のタスク定義を削除
                if (myTask != null)
                {
                    // Reached only after the user agreed to overwrite; the old task is removed
                    // just before the new one is registered under the same name.
                    myTask.Folder.DeleteTask(myTask.Name, true);
                }
                // Registration uses the task name from the text box as given.
                Task registed = parentFolder.RegisterTaskDefinition(taskname, td);
                if (registed == null)
                {
                    MessageBox.Show("タスクの登録に失敗しました。", "エラー");
                    return;
                }
                MessageBox.Show("タスクを登録しました。","成功");
            }

        }

        private void btn_runtask_Click(object sender, EventArgs e)
        {
            var psi = new ProcessStartInfo
            {
                FileName = "taskschd.msc"
            };

            // Opens taskschd.msc, the Windows Task Scheduler console, so registered tasks can be
            // inspected outside this form.
            Process.Start(psi);
        }

        private void btn_list_Click(object sender, EventArgs e)
        {
            // Shows the task list modally, passing the edit flag first so the dialog sees it
            // before opening.
            tasklist t = new tasklist();
            t.fEnableEdit = fEnableEdit;
            t.ShowDialog();
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
