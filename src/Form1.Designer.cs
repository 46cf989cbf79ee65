namespace SkyScheduler
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RadioButton radioDaily;
        private System.Windows.Forms.RadioButton radioWeekly;
        private System.Windows.Forms.RadioButton radioMonthly;
        private System.Windows.Forms.Panel panelDetail;
        private System.Windows.Forms.DateTimePicker dtpRunTime;
        private System.Windows.Forms.Button btn_close;
        private System.Windows.Forms.TextBox macroFileName;
        private System.Windows.Forms.Button buttonOpenMacro;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_Regist;
        private System.Windows.Forms.Button btn_list;
        private System.Windows.Forms.Button btn_runtask;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox taskName;
        private System.Windows.Forms.DateTimePicker dtpRunDate;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.radioDaily = new System.Windows.Forms.RadioButton();
            this.radioWeekly = new System.Windows.Forms.RadioButton();
            this.radioMonthly = new System.Windows.Forms.RadioButton();
            this.panelDetail = new System.Windows.Forms.Panel();
            this.dtpRunTime = new System.Windows.Forms.DateTimePicker();
            this.btn_close = new System.Windows.Forms.Button();
            this.macroFileName = new System.Windows.Forms.TextBox();
            this.buttonOpenMacro = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_Regist = new System.Windows.Forms.Button();
            this.btn_list = new System.Windows.Forms.Button();
            this.btn_runtask = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.taskName = new System.Windows.Forms.TextBox();
            this.dtpRunDate = new System.Windows.Forms.DateTimePicker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // radioDaily
            // 
            this.radioDaily.AutoSize = true;
            this.radioDaily.Location = new System.Drawing.Point(61, 170);
            this.radioDaily.Margin = new System.Windows.Forms.Padding(2);
            this.radioDaily.Name = "radioDaily";
            this.radioDaily.Size = new System.Drawing.Size(70, 20);
            this.radioDaily.TabIndex = 9;
            this.radioDaily.TabStop = true;
            this.radioDaily.Text = "毎日(&D)";
            this.radioDaily.UseVisualStyleBackColor = true;
            // 
            // radioWeekly
            // 
            this.radioWeekly.AutoSize = true;
            this.radioWeekly.Location = new System.Drawing.Point(61, 202);
            this.radioWeekly.Margin = new System.Windows.Forms.Padding(2);
            this.radioWeekly.Name = "radioWeekly";
            this.radioWeekly.Size = new System.Drawing.Size(71, 20);
            this.radioWeekly.TabIndex = 10;
            this.radioWeekly.TabStop = true;
            this.radioWeekly.Text = "毎週(&W)";
            this.radioWeekly.UseVisualStyleBackColor = true;
            // 
            // radioMonthly
            // 
            this.radioMonthly.AutoSize = true;
            this.radioMonthly.Location = new System.Drawing.Point(61, 231);
            this.radioMonthly.Margin = new System.Windows.Forms.Padding(2);
            this.radioMonthly.Name = "radioMonthly";
            this.radioMonthly.Size = new System.Drawing.Size(71, 20);
            this.radioMonthly.TabIndex = 11;
            this.radioMonthly.TabStop = true;
            this.radioMonthly.Text = "毎月(&M)";
            this.radioMonthly.UseVisualStyleBackColor = true;
            // 
            // panelDetail
            // 
            this.panelDetail.Location = new System.Drawing.Point(153, 170);
            this.panelDetail.Margin = new System.Windows.Forms.Padding(2);
            this.panelDetail.Name = "panelDetail";
            this.panelDetail.Size = new System.Drawing.Size(392, 136);
            this.panelDetail.TabIndex = 12;
            // 
            // dtpRunTime
            // 
            this.dtpRunTime.CustomFormat = "HH:MM:SS";
            this.dtpRunTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpRunTime.Location = new System.Drawing.Point(346, 103);
            this.dtpRunTime.Margin = new System.Windows.Forms.Padding(2);
            this.dtpRunTime.Name = "dtpRunTime";
            this.dtpRunTime.ShowUpDown = true;
            this.dtpRunTime.Size = new System.Drawing.Size(165, 19);
            this.dtpRunTime.TabIndex = 7;
            this.dtpRunTime.Value = new System.DateTime(2026, 7, 6, 0, 0, 0, 0);
            // 
            // btn_close
            // 
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_close.Location = new System.Drawing.Point(432, 336);
            this.btn_close.Margin = new System.Windows.Forms.Padding(2);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(113, 33);
            this.btn_close.TabIndex = 16;
            this.btn_close.Text = "閉じる";
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // macroFileName
            // 
            this.macroFileName.Location = new System.Drawing.Point(153, 35);
            this.macroFileName.Name = "macroFileName";
            this.macroFileName.Size = new System.Drawing.Size(358, 19);
            this.macroFileName.TabIndex = 1;
            // 
            // buttonOpenMacro
            // 
            this.buttonOpenMacro.Location = new System.Drawing.Point(511, 35);
            this.buttonOpenMacro.Name = "buttonOpenMacro";
            this.buttonOpenMacro.Size = new System.Drawing.Size(34, 19);
            this.buttonOpenMacro.TabIndex = 2;
            this.buttonOpenMacro.Text = "...";
            this.buttonOpenMacro.UseVisualStyleBackColor = true;
            this.buttonOpenMacro.Click += new System.EventHandler(this.buttonOpenMacro_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(38, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "マクロファイル(&F)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(40, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "開始日(&T)";
            // 
            // btn_Regist
            // 
            this.btn_Regist.Location = new System.Drawing.Point(29, 336);
            this.btn_Regist.Margin = new System.Windows.Forms.Padding(2);
            this.btn_Regist.Name = "btn_Regist";
            this.btn_Regist.Size = new System.Drawing.Size(96, 34);
            this.btn_Regist.TabIndex = 13;
            this.btn_Regist.Text = "登録(&R)";
            this.btn_Regist.UseVisualStyleBackColor = true;
            this.btn_Regist.Click += new System.EventHandler(this.btn_Regist_Click);
            // 
            // btn_list
            // 
            this.btn_list.Location = new System.Drawing.Point(153, 336);
            this.btn_list.Margin = new System.Windows.Forms.Padding(2);
            this.btn_list.Name = "btn_list";
            this.btn_list.Size = new System.Drawing.Size(96, 34);
            this.btn_list.TabIndex = 14;
            this.btn_list.Text = "一覧(&L)...";
            this.btn_list.UseVisualStyleBackColor = true;
            this.btn_list.Click += new System.EventHandler(this.btn_list_Click);
            // 
            // btn_runtask
            // 
            this.btn_runtask.Location = new System.Drawing.Point(265, 336);
            this.btn_runtask.Name = "btn_runtask";
            this.btn_runtask.Size = new System.Drawing.Size(157, 34);
            this.btn_runtask.TabIndex = 15;
            this.btn_runtask.Text = "タスクスケジューラ起動(&S)";
            this.btn_runtask.UseVisualStyleBackColor = true;
            this.btn_runtask.Click += new System.EventHandler(this.btn_runtask_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(38, 137);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "設定";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(38, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "タスク名(&N)";
            // 
            // taskName
            // 
            this.taskName.Location = new System.Drawing.Point(153, 67);
            this.taskName.Name = "taskName";
            this.taskName.Size = new System.Drawing.Size(358, 19);
            this.taskName.TabIndex = 4;
            // 
            // dtpRunDate
            // 
            this.dtpRunDate.Location = new System.Drawing.Point(153, 103);
            this.dtpRunDate.Margin = new System.Windows.Forms.Padding(2);
            this.dtpRunDate.Name = "dtpRunDate";
            this.dtpRunDate.Size = new System.Drawing.Size(165, 19);
            this.dtpRunDate.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panel1.Location = new System.Drawing.Point(153, 163);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1, 143);
            this.panel1.TabIndex = 17;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 402);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dtpRunDate);
            this.Controls.Add(this.taskName);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btn_runtask);
            this.Controls.Add(this.btn_list);
            this.Controls.Add(this.btn_Regist);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOpenMacro);
            this.Controls.Add(this.macroFileName);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.dtpRunTime);
            this.Controls.Add(this.panelDetail);
            this.Controls.Add(this.radioMonthly);
            this.Controls.Add(this.radioWeekly);
            this.Controls.Add(this.radioDaily);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "Skyスケジューラ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
