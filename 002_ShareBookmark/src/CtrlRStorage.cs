// CtrlRStorage.cs
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BiConnection;

namespace ShareBookmark
{
	/// <summary>
	/// Page for editing the active login's title, email and password. Each edit goes straight into
	/// Utils, and the inputs are enabled or disabled according to Man.bWorkOffline.
	/// </summary>
	public class CtrlRStorage : IPageCtrl
	{
		#region designer

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxRStorage;
		private System.Windows.Forms.TextBox textBoxPwd;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxEMail;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel linkLabelRegister;
		private System.Windows.Forms.LinkLabel linkLabelConnect;
		private System.Windows.Forms.TextBox textBoxTitle;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ErrorProvider errorProvider;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxRStorage = new System.Windows.Forms.GroupBox();
			this.textBoxTitle = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.linkLabelConnect = new System.Windows.Forms.LinkLabel();
			this.textBoxPwd = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.linkLabelRegister = new System.Windows.Forms.LinkLabel();
			this.textBoxEMail = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			groupBoxRStorage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxRStorage
			// 
			groupBoxRStorage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			groupBoxRStorage.Controls.Add(this.textBoxTitle);
			groupBoxRStorage.Controls.Add(this.label3);
			groupBoxRStorage.Controls.Add(this.linkLabelConnect);
			groupBoxRStorage.Controls.Add(this.textBoxPwd);
			groupBoxRStorage.Controls.Add(this.label2);
			groupBoxRStorage.Controls.Add(this.linkLabelRegister);
			groupBoxRStorage.Controls.Add(this.textBoxEMail);
			groupBoxRStorage.Controls.Add(this.label1);
			groupBoxRStorage.Location = new System.Drawing.Point(3, 3);
			groupBoxRStorage.Name = "groupBoxRStorage";
			groupBoxRStorage.Size = new System.Drawing.Size(145, 182);
			groupBoxRStorage.TabIndex = 0;
			groupBoxRStorage.TabStop = false;
			groupBoxRStorage.Text = "Login Info";
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxTitle.Location = new System.Drawing.Point(6, 37);
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.Size = new System.Drawing.Size(120, 20);
			this.textBoxTitle.TabIndex = 1;
			this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(30, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Title:";
			// 
			// linkLabelConnect
			// 
			this.linkLabelConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabelConnect.AutoSize = true;
			this.linkLabelConnect.Location = new System.Drawing.Point(92, 157);
			this.linkLabelConnect.Name = "linkLabelConnect";
			this.linkLabelConnect.Size = new System.Drawing.Size(47, 13);
			this.linkLabelConnect.TabIndex = 7;
			this.linkLabelConnect.TabStop = true;
			this.linkLabelConnect.Text = "Connect";
			this.linkLabelConnect.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelConnect_LinkClicked);
			// 
			// textBoxPwd
			// 
			this.textBoxPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPwd.Location = new System.Drawing.Point(6, 128);
			this.textBoxPwd.Name = "textBoxPwd";
			this.textBoxPwd.Size = new System.Drawing.Size(120, 20);
			this.textBoxPwd.TabIndex = 5;
			this.textBoxPwd.UseSystemPasswordChar = true;
			this.textBoxPwd.TextChanged += new System.EventHandler(this.textBoxPwd_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 111);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Password:";
			// 
			// linkLabelRegister
			// 
			this.linkLabelRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.linkLabelRegister.AutoSize = true;
			this.linkLabelRegister.Location = new System.Drawing.Point(3, 157);
			this.linkLabelRegister.Name = "linkLabelRegister";
			this.linkLabelRegister.Size = new System.Drawing.Size(46, 13);
			this.linkLabelRegister.TabIndex = 6;
			this.linkLabelRegister.TabStop = true;
			this.linkLabelRegister.Text = "Register";
			this.linkLabelRegister.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRegister_LinkClicked);
			// 
			// textBoxEMail
			// 
			this.textBoxEMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxEMail.Location = new System.Drawing.Point(6, 84);
			this.textBoxEMail.Name = "textBoxEMail";
			this.textBoxEMail.Size = new System.Drawing.Size(120, 20);
			this.textBoxEMail.TabIndex = 3;
			this.textBoxEMail.TextChanged += new System.EventHandler(this.textBoxEMail_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 67);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Email:";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// CtrlRStorage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(groupBoxRStorage);
			this.Name = "CtrlRStorage";
			this.Size = new System.Drawing.Size(150, 188);
			groupBoxRStorage.ResumeLayout(false);
			groupBoxRStorage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#endregion

		//
		//	Constructor
		//
		public CtrlRStorage()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();
		}
		public CtrlRStorage( Manager l ) : this()
		{
			AddListener( l );
		}

		//
		//	Methods
		//
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);

			try
			{
				this.Populate();
				this.UpdateStatus();
			}
			catch
			{
				// If Populate fails while the lock is set, clearing it here stops every later
				// TextChanged from being ignored.
				_bLockDrawings = false;
			}
		}

		public void Populate()
		{
			this.UpdateLoginInfo(false);

			this.ValidateFields();
		}

		/// <summary>
		/// true copies the three text boxes into Utils; false fills the boxes from Utils.
		/// </summary>
		public void UpdateLoginInfo( bool bDir )
		{
			if( bDir )
			{
				Utils.FtpEmail = this.textBoxEMail.Text;
				Utils.FtpPwd = this.textBoxPwd.Text;
				Utils.FtpTitle = this.textBoxTitle.Text;
			}
			else
			{
				// Setting Text raises TextChanged. The lock makes those handlers return early, so
				// loading does not write the values back or reset FtpHadConnected.
				this._bLockDrawings = true;	// ロック開始
				this.textBoxEMail.Text = Utils.FtpEmail;
				this.textBoxPwd.Text = Utils.FtpPwd;
				this.textBoxTitle.Text = Utils.FtpTitle;
				this._bLockDrawings = false;	// ロック解除
			}
		}

		public void UpdateStatus()
		{
			// In offline mode all three inputs and both links are disabled.
			bool bOffline = Man.bWorkOffline;
			this.textBoxEMail.Enabled = !bOffline;
			this.textBoxPwd.Enabled = !bOffline;
			this.textBoxTitle.Enabled = !bOffline;
			this.linkLabelConnect.Enabled = !bOffline;
			this.linkLabelRegister.Enabled = !bOffline;
		}

		/// <summary>
		/// Only shows or clears error icons; it returns nothing and blocks no action. An empty
		/// message clears the icon.
		/// </summary>
		public void ValidateFields()
		{
			//
			//	パスワードのチェック
			//
			if( textBoxPwd.Text.Length < 3 ) 
			{
				// Fewer than three characters counts as missing.
				this.errorProvider.SetError( this.textBoxPwd, "Please enter the password" ); 
			}
			else
			{
				this.errorProvider.SetError( this.textBoxPwd, "" ); 
			}

			//
			//	Emailのチェック...超簡易チェック
			//
			string kw = this.textBoxEMail.Text;
			int dot = kw.LastIndexOf('.');
			int hou = kw.Length - dot - 1;
			if( kw.Length < 8 ||
				kw.IndexOf('@') < 1 ||
				dot < 3 ||
				hou < 2 ||
				hou > 3 )
			{
				this.errorProvider.SetError( this.textBoxEMail, "Please enter the email address" ); 
			}
			else
			{
				this.errorProvider.SetError( this.textBoxEMail, "" ); 
			}

			//
			//	タイトルのチェック
			//
			if( this.textBoxTitle.Text.Length == 0 ) 
			{
				this.errorProvider.SetError( this.textBoxTitle, "Please enter the title" ); 
			}
			else
			{
				this.errorProvider.SetError( this.textBoxTitle, "" ); 
			}
		}

		public override void ProcessManagerEvent( object sender, MangerEventArgs e)
		{
			if( this.InvokeRequired )
			{
				// Events may arrive on another thread. Invoke re-runs this method on the UI thread
				// and waits for it to finish.
				this.Invoke( new OnEventFromManager(this.ProcessManagerEvent), new object[]{sender, e} );
				return;
			}

			switch( e.Event )
			{
				// A login change reloads and revalidates the fields; the project, solution and
				// offline events only refresh the enabled state.
				case MangerEventArgs.Act.FtpLoginChanged:
					this.Populate();
					break;
				case MangerEventArgs.Act.ProjectOpened:
				case MangerEventArgs.Act.ProjectDeleted:
				case MangerEventArgs.Act.SolutionOpened:
				case MangerEventArgs.Act.WorkOfflineChanged:
					this.UpdateStatus();
					break;
				default:
					break;
			}
		}

		//
		//	Event Handler
		//
		private void textBoxTitle_TextChanged(object sender, System.EventArgs e)
		{
			if(this._bLockDrawings)
				return;

			Utils.FtpTitle = this.textBoxTitle.Text;

			this.ValidateFields();
		}

		private void textBoxEMail_TextChanged(object sender, System.EventArgs e)
		{
			if(this._bLockDrawings)
				return;

			Utils.FtpEmail = this.textBoxEMail.Text;
			// Changing the email or the password clears FtpHadConnected; changing the title does
			// not.
			Utils.FtpHadConnected = false;

			this.ValidateFields();
		}

		private void textBoxPwd_TextChanged(object sender, System.EventArgs e)
		{
			if(this._bLockDrawings)
				return;

			Utils.FtpPwd = this.textBoxPwd.Text;
			Utils.FtpHadConnected = false;

			this.ValidateFields();
		}

		private void linkLabelRegister_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			const string ErrMsg = "Cannot make register:\n";

			try
			{
				// Any exception is shown in a message box owned by this control instead of leaving
				// the click handler.
				Man.DoRegister();
			}
			catch( System.Exception exp )
			{
				MessageBox.Show( this, ErrMsg+exp.Message, "Error" );
			}
		}

		private void linkLabelConnect_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			const string ErrMsg = "Cannot make connect:\n";

			try
			{
				Man.DoConnect();
			}
			catch( System.Exception exp )
			{
				MessageBox.Show( this, ErrMsg+exp.Message, "Error" );
			}
		}

	}
}
