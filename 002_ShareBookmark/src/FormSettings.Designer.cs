namespace ShareBookmark
{
	partial class FormSettings
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.checkBoxWorkOffline = new System.Windows.Forms.CheckBox();
			this.checkBoxAlwaysOnTop = new System.Windows.Forms.CheckBox();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageLogin = new System.Windows.Forms.TabPage();
			this.ctrlRStorage = new ShareBookmark.CtrlRStorage();
			this.tabPageOptions = new System.Windows.Forms.TabPage();
			this.checkBoxAutoSync = new System.Windows.Forms.CheckBox();
			this.groupBox.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageLogin.SuspendLayout();
			this.tabPageOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxWorkOffline
			// 
			this.checkBoxWorkOffline.AutoSize = true;
			this.checkBoxWorkOffline.Location = new System.Drawing.Point(15, 19);
			this.checkBoxWorkOffline.Name = "checkBoxWorkOffline";
			this.checkBoxWorkOffline.Size = new System.Drawing.Size(85, 17);
			this.checkBoxWorkOffline.TabIndex = 1;
			this.checkBoxWorkOffline.Text = "Work Offline";
			this.checkBoxWorkOffline.UseVisualStyleBackColor = true;
			this.checkBoxWorkOffline.CheckedChanged += new System.EventHandler(this.checkBoxWorkOffline_CheckedChanged);
			// 
			// checkBoxAlwaysOnTop
			// 
			this.checkBoxAlwaysOnTop.AutoSize = true;
			this.checkBoxAlwaysOnTop.Location = new System.Drawing.Point(15, 42);
			this.checkBoxAlwaysOnTop.Name = "checkBoxAlwaysOnTop";
			this.checkBoxAlwaysOnTop.Size = new System.Drawing.Size(98, 17);
			this.checkBoxAlwaysOnTop.TabIndex = 0;
			this.checkBoxAlwaysOnTop.Text = "Always On Top";
			this.checkBoxAlwaysOnTop.UseVisualStyleBackColor = true;
			this.checkBoxAlwaysOnTop.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysOnTop_CheckedChanged);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.checkBoxAutoSync);
			this.groupBox.Controls.Add(this.checkBoxWorkOffline);
			this.groupBox.Controls.Add(this.checkBoxAlwaysOnTop);
			this.groupBox.Location = new System.Drawing.Point(11, 24);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(170, 98);
			this.groupBox.TabIndex = 3;
			this.groupBox.TabStop = false;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageLogin);
			this.tabControl1.Controls.Add(this.tabPageOptions);
			this.tabControl1.Location = new System.Drawing.Point(8, 2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(195, 229);
			this.tabControl1.TabIndex = 4;
			// 
			// tabPageLogin
			// 
			this.tabPageLogin.Controls.Add(this.ctrlRStorage);
			this.tabPageLogin.Location = new System.Drawing.Point(4, 22);
			this.tabPageLogin.Name = "tabPageLogin";
			this.tabPageLogin.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageLogin.Size = new System.Drawing.Size(187, 203);
			this.tabPageLogin.TabIndex = 0;
			this.tabPageLogin.Text = "Login";
			this.tabPageLogin.UseVisualStyleBackColor = true;
			// 
			// ctrlRStorage
			// 
			this.ctrlRStorage.Location = new System.Drawing.Point(6, 6);
			this.ctrlRStorage.Name = "ctrlRStorage";
			this.ctrlRStorage.Size = new System.Drawing.Size(175, 188);
			this.ctrlRStorage.TabIndex = 2;
			// 
			// tabPageOptions
			// 
			this.tabPageOptions.Controls.Add(this.groupBox);
			this.tabPageOptions.Location = new System.Drawing.Point(4, 22);
			this.tabPageOptions.Name = "tabPageOptions";
			this.tabPageOptions.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageOptions.Size = new System.Drawing.Size(187, 203);
			this.tabPageOptions.TabIndex = 1;
			this.tabPageOptions.Text = "Options";
			this.tabPageOptions.UseVisualStyleBackColor = true;
			// 
			// checkBoxAutoSync
			// 
			this.checkBoxAutoSync.AutoSize = true;
			this.checkBoxAutoSync.Location = new System.Drawing.Point(15, 66);
			this.checkBoxAutoSync.Name = "checkBoxAutoSync";
			this.checkBoxAutoSync.Size = new System.Drawing.Size(75, 17);
			this.checkBoxAutoSync.TabIndex = 2;
			this.checkBoxAutoSync.Text = "Auto Sync";
			this.checkBoxAutoSync.UseVisualStyleBackColor = true;
			this.checkBoxAutoSync.CheckedChanged += new System.EventHandler(this.checkBoxAutoSync_CheckedChanged);
			// 
			// FormSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(206, 237);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.tabPageLogin.ResumeLayout(false);
			this.tabPageOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.CheckBox checkBoxAlwaysOnTop;
		private System.Windows.Forms.CheckBox checkBoxWorkOffline;
		private CtrlRStorage ctrlRStorage;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageLogin;
		private System.Windows.Forms.TabPage tabPageOptions;
		private System.Windows.Forms.CheckBox checkBoxAutoSync;
	}
}
