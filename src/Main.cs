/*
 * Lists the scheduled tasks in the task scheduler folder \SkyLink in a dialog and lets the user
 * run, edit or delete the selected task, and it also defines a weekday picker control. FillListbox
 * loads task names when the dialog is built and again after each deletion. Each action takes the
 * selected name, rebuilds the path "\SkyLink\" plus that name, and looks the task up again through
 * a new TaskService. strEditTask keeps the last name acted on, and fEnableEdit must be set before
 * the dialog loads. WeeklyControl exposes its seven checkboxes as a list of days.
 */
using System;
using System.Reflection;
using System.Security.Principal;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Microsoft.Win32.TaskScheduler;


namespace SkyScheduler
{
    /// <summary>
    /// tasklist の概要の説明です。
    /// </summary>
    public class tasklist : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListBox TaskListBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_runTak;
        private System.Windows.Forms.Button btn_back;
        private System.Windows.Forms.Button btn_edit;
        /// <summary>
        /// Read only in tasklist_Load, so it must be set before the dialog is shown; the edit
        /// button is hidden by default in InitializeComponent.
        /// </summary>
        public bool fEnableEdit;
        /// <summary>
        /// Holds the name of the task last run, edited or deleted, or selected when the dialog
        /// closes with OK, so the caller can read it afterwards.
        /// </summary>
        public string strEditTask;
        private System.Windows.Forms.Button btn_delete;

        public tasklist()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            // Must follow InitializeComponent, because FillListbox uses the list box and buttons
            // created there.
            FillListbox();
        }

        /// <summary>
        /// Clears and reloads the task names; when GetFolder returns null, the list stays empty.
        /// </summary>
        void FillListbox()
        {
            this.TaskListBox.Items.Clear();
            using (TaskService ts = new TaskService())
            {
                TaskFolder tf = ts.GetFolder(@"\SkyLink");
                if ( tf != null )
                {
                    foreach (Task t in tf.Tasks)
                    {
                        this.TaskListBox.Items.Add(t.Name);
                    }
                }

                // A reloaded list has no selection, so the buttons that act on a selection start
                // disabled.
                this.btn_runTak.Enabled = false;
                this.btn_edit.Enabled = false;
                this.btn_delete.Enabled = false;
            }
        }

        private void tasklist_Load(object sender, System.EventArgs e)
        {
            this.btn_runTak.Enabled = false;
            this.btn_edit.Enabled = false;
            this.btn_delete.Enabled = false;

            // The edit button is shown only when the caller enabled editing.
            if (this.fEnableEdit == true)
                this.btn_edit.Visible = true;
            else
                this.btn_edit.Visible = false;
        }

        private void btn_runTak_Click(object sender, System.EventArgs e)
        {
            // Checked here as well, although the button is disabled while nothing is selected.
            if (TaskListBox.SelectedIndex < 0)
            {
                MessageBox.Show("タスクを選択してください。", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            this.strEditTask = (string)this.TaskListBox.SelectedItem;
            using (TaskService ts = new TaskService())
            {
                // The task path is the fixed folder plus the listed name; as in btn_edit_Click, a
                // task that is no longer there is reported instead of run.
                Task t = ts.GetTask(@"\SkyLink\" + this.strEditTask);
                if (t == null)
                {
                    MessageBox.Show("選択された" + this.strEditTask + "が見つかりません。");
                    return;
                }
                // Starts the task at once, whatever its triggers are.
                t.Run();
            }
        }

        private void tasklist_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK result is checked; closing through btn_back, which is also the
            // CancelButton, skips the selection check.
            if ( this.DialogResult == DialogResult.OK )
            {
                if (this.TaskListBox.SelectedIndex < 0)
                {
                    MessageBox.Show("項目を選択してください。", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Cancelling the close keeps the dialog open so the user can pick an item.
                    e.Cancel = true;
                    return;
                }

                this.strEditTask = (string)this.TaskListBox.SelectedItem;
            }
        }

        private void btn_edit_Click(object sender, System.EventArgs e)
        {
            if (TaskListBox.SelectedIndex < 0)
            {
                MessageBox.Show("タスクを選択してください。", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            this.strEditTask = (string)this.TaskListBox.SelectedItem;

            using (TaskService ts = new TaskService())
            {
                Task t = ts.GetTask(@"\SkyLink\" + this.strEditTask);

                if (t == null)
                {
                    MessageBox.Show("選択された" + this.strEditTask + "が見つかりません。");
                    return;
                }

                try
                {
                    // The relative path resolves against the current directory; if the load fails,
                    // the user is asked to run the program from a local disk and no editor opens.
                    Assembly.LoadFrom("ActiveDirectoryObjectPicker.dll");
                }
                catch (Exception)
                {
                    MessageBox.Show("プログラムをローカルディスクにコピーして実行してください。");
                    return;
                }
                
                try
                {
                   // Any error from the editor dialog is shown in full as text instead of being
                   // thrown further.
                   t.ShowEditor();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        private void TaskListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; any other index enables all three
            // action buttons.
            bool flag = TaskListBox.SelectedIndex == -1 ? false : true;
            this.btn_runTak.Enabled = flag;
            this.btn_edit.Enabled = flag;
            this.btn_delete.Enabled = flag;
        }

        private void btn_delete_Click(object sender, System.EventArgs e)
        {
            this.strEditTask = (string)this.TaskListBox.SelectedItem;

            using (TaskService ts = new TaskService())
            {
                Task t = ts.GetTask(@"\SkyLink\" + this.strEditTask);

                // A task that no longer exists is skipped silently, and the list is not refreshed.
                if (t == null)
                    return;

                // Button2 (No) is the default, so pressing Enter does not delete.
                if ( MessageBox.Show("タスク「" + this.strEditTask + "」を削除してもよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                    == DialogResult.Yes)
                {
                    TaskFolder tf = ts.GetFolder(@"\SkyLink");
                    tf.DeleteTask(this.strEditTask);
                    // The list is reloaded and success is reported only when a second lookup
                    // confirms the task is gone.
                    if (ts.GetTask(@"\SkyLink\" + this.strEditTask) == null)
                    {
                        FillListbox();
                        MessageBox.Show("タスクを削除しました");
                    }
                }
            }
        }

        private void lst_dblClick(object sender, System.EventArgs e)
        {
            // A double-click opens the editor only while Ctrl is held, and it calls the handler
            // directly, so it works even when the edit button is hidden.
            if ((ModifierKeys & Keys.Control) == Keys.Control)
                this.btn_edit_Click(sender, e);
        }
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            TaskListBox = new System.Windows.Forms.ListBox();
            label1 = new System.Windows.Forms.Label();
            btn_runTak = new System.Windows.Forms.Button();
            btn_back = new System.Windows.Forms.Button();
            btn_edit = new System.Windows.Forms.Button();
            btn_delete = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // TaskListBox
            // 
            TaskListBox.FormattingEnabled = true;
            TaskListBox.ItemHeight = 12;
            TaskListBox.Location = new System.Drawing.Point(19, 37);
            TaskListBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            TaskListBox.Name = "TaskListBox";
            TaskListBox.Size = new System.Drawing.Size(175, 208);
            TaskListBox.TabIndex = 1;
            TaskListBox.SelectedIndexChanged += TaskListBox_SelectedIndexChanged;
            TaskListBox.DoubleClick += new System.EventHandler(this.lst_dblClick);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(19, 10);
            label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(116, 12);
            label1.TabIndex = 0;
            label1.Text = "登録されているタスク(&T)";
            // 
            // btn_runTak
            // 
            btn_runTak.Location = new System.Drawing.Point(221, 55);
            btn_runTak.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            btn_runTak.Name = "btn_runTak";
            btn_runTak.Size = new System.Drawing.Size(93, 32);
            btn_runTak.TabIndex = 2;
            btn_runTak.Text = "テスト実行(&R)";
            btn_runTak.UseVisualStyleBackColor = true;
            btn_runTak.Click += new System.EventHandler(this.btn_runTak_Click);
            // 
            // btn_back
            // 
            btn_back.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btn_back.Location = new System.Drawing.Point(221, 201);
            btn_back.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            btn_back.Name = "btn_back";
            btn_back.Size = new System.Drawing.Size(93, 32);
            btn_back.TabIndex = 5;
            btn_back.Text = "戻る(&B)";
            btn_back.UseVisualStyleBackColor = true;
            // 
            // btn_edit
            // 
            btn_edit.Location = new System.Drawing.Point(221, 104);
            btn_edit.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            btn_edit.Name = "btn_edit";
            btn_edit.Size = new System.Drawing.Size(93, 32);
            btn_edit.TabIndex = 3;
            btn_edit.Text = "編集(&E)...";
            btn_edit.UseVisualStyleBackColor = true;
            btn_edit.Visible = false;
            btn_edit.Click += new System.EventHandler(this.btn_edit_Click);
            // 
            // btn_delete
            // 
            btn_delete.Location = new System.Drawing.Point(221, 156);
            btn_delete.Name = "btn_delete";
            btn_delete.Size = new System.Drawing.Size(93, 30);
            btn_delete.TabIndex = 4;
            btn_delete.Text = "削除(&D)";
            btn_delete.UseVisualStyleBackColor = true;
            btn_delete.Click += new System.EventHandler(this.btn_delete_Click);
            // 
            // tasklist
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btn_back;
            ClientSize = new System.Drawing.Size(353, 262);
            Controls.Add(btn_delete);
            Controls.Add(btn_back);
            Controls.Add(btn_edit);
            Controls.Add(btn_runTak);
            Controls.Add(label1);
            Controls.Add(TaskListBox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "tasklist";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "タスクリスト";
            FormClosing += new FormClosingEventHandler(this.tasklist_FormClosing);
            Load += new System.EventHandler(tasklist_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

    }


    /// <summary>
    /// 曜日選択コントロールのユーザーコントロールです。
    /// </summary>
    public class WeeklyControl : UserControl
    {
        /// <summary>
        /// Seven weekday checkboxes, Monday through Sunday, laid out in two rows.
        /// </summary>
        private CheckBox chkMon, chkTue, chkWed, chkThu, chkFri, chkSat, chkSun;

        public WeeklyControl()
        {
            InitializeControls();
        }

        private void InitializeControls()
        {
            // 月～木を 20～200 の位置に配置、金土日は改行して 20～140 に配置
            chkMon = CreateCheckBox("月", 20, 1);
            chkTue = CreateCheckBox("火", 80, 1);
            chkWed = CreateCheckBox("水", 140, 1);
            chkThu = CreateCheckBox("木", 200, 1);

            chkFri = CreateCheckBox("金", 20, 2);
            chkSat = CreateCheckBox("土", 80, 2);
            chkSun = CreateCheckBox("日", 140, 2);

            this.Controls.Add(chkMon);
            this.Controls.Add(chkTue);
            this.Controls.Add(chkWed);
            this.Controls.Add(chkThu);
            this.Controls.Add(chkFri);
            this.Controls.Add(chkSat);
            this.Controls.Add(chkSun);
        }

        /// <summary>
        /// Top is 30 times the row number, so row 1 sits at 30 and row 2 at 60; left is the
        /// horizontal position in pixels.
        /// </summary>
        private CheckBox CreateCheckBox(string text, int left, int line)
        {
            return new CheckBox
            {
                Text = text,
                Left = left,
                Top = 30 * line,
                AutoSize = true
            };
        }

        /// <summary>
        /// 選択された曜日のリストを取得します。
        /// </summary>
        public System.Collections.Generic.List<DayOfWeek> SelectedDays
        {
            get
            {
                // Builds a new list on each read, in Monday-to-Sunday order rather than
                // DayOfWeek's numeric order, where Sunday is 0; it is empty when no box is
                // checked.
                System.Collections.Generic.List<DayOfWeek> selected = new System.Collections.Generic.List<DayOfWeek>();
                if (chkMon.Checked) selected.Add(DayOfWeek.Monday);
                if (chkTue.Checked) selected.Add(DayOfWeek.Tuesday);
                if (chkWed.Checked) selected.Add(DayOfWeek.Wednesday);
                if (chkThu.Checked) selected.Add(DayOfWeek.Thursday);
                if (chkFri.Checked) selected.Add(DayOfWeek.Friday);
                if (chkSat.Checked) selected.Add(DayOfWeek.Saturday);
                if (chkSun.Checked) selected.Add(DayOfWeek.Sunday);
                return selected;
            }
        }
    }
}
