namespace BlackDotEraser
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージリソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnFileDialog = new System.Windows.Forms.Button();
            this.tboxLog = new System.Windows.Forms.TextBox();
            this.lbFileName = new System.Windows.Forms.Label();
            this.lb1 = new System.Windows.Forms.Label();
            this.lbFixedNum = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "jpeg image(*.jpg)|*.jpg;*.jpeg";
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // btnFileDialog
            // 
            this.btnFileDialog.Location = new System.Drawing.Point(12, 23);
            this.btnFileDialog.Name = "btnFileDialog";
            this.btnFileDialog.Size = new System.Drawing.Size(80, 23);
            this.btnFileDialog.TabIndex = 0;
            this.btnFileDialog.Text = "File";
            this.btnFileDialog.UseVisualStyleBackColor = true;
            this.btnFileDialog.Click += new System.EventHandler(this.btnFileDialog_Click);
            // 
            // tboxLog
            // 
            this.tboxLog.AcceptsReturn = true;
            this.tboxLog.Location = new System.Drawing.Point(12, 115);
            this.tboxLog.MaxLength = 16777215;
            this.tboxLog.Multiline = true;
            this.tboxLog.Name = "tboxLog";
            this.tboxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tboxLog.Size = new System.Drawing.Size(341, 184);
            this.tboxLog.TabIndex = 1;
            // 
            // lbFileName
            // 
            this.lbFileName.AutoSize = true;
            this.lbFileName.Location = new System.Drawing.Point(98, 28);
            this.lbFileName.Name = "lbFileName";
            this.lbFileName.Size = new System.Drawing.Size(0, 12);
            this.lbFileName.TabIndex = 2;
            // 
            // lb1
            // 
            this.lb1.AutoSize = true;
            this.lb1.Location = new System.Drawing.Point(12, 81);
            this.lb1.Name = "lb1";
            this.lb1.Size = new System.Drawing.Size(53, 12);
            this.lb1.TabIndex = 3;
            this.lb1.Text = "修正箇所";
            // 
            // lbFixedNum
            // 
            this.lbFixedNum.AutoSize = true;
            this.lbFixedNum.Location = new System.Drawing.Point(71, 81);
            this.lbFixedNum.Name = "lbFixedNum";
            this.lbFixedNum.Size = new System.Drawing.Size(11, 12);
            this.lbFixedNum.TabIndex = 4;
            this.lbFixedNum.Text = "0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "処理";
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(48, 58);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(17, 12);
            this.lblProgress.TabIndex = 6;
            this.lblProgress.Text = "0%";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 311);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbFixedNum);
            this.Controls.Add(this.lb1);
            this.Controls.Add(this.lbFileName);
            this.Controls.Add(this.tboxLog);
            this.Controls.Add(this.btnFileDialog);
            this.Name = "Form1";
            this.Text = "BlackDotEraser v0.02";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btnFileDialog;
        private System.Windows.Forms.TextBox tboxLog;
        private System.Windows.Forms.Label lbFileName;
        private System.Windows.Forms.Label lb1;
        private System.Windows.Forms.Label lbFixedNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblProgress;

    }
}
