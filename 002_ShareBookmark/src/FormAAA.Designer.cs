namespace ShareBookmark
{
	partial class FormAAA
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
			this.components = new System.ComponentModel.Container();
			this.tTreeView = new ShareBookmark.TTreeView();
			this.SuspendLayout();
			// 
			// tTreeView
			// 
			this.tTreeView.AllowDrop = true;
			this.tTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tTreeView.ImageIndex = 0;
			this.tTreeView.Location = new System.Drawing.Point(12, 12);
			this.tTreeView.Name = "tTreeView";
			this.tTreeView.SelectedImageIndex = 0;
			this.tTreeView.Size = new System.Drawing.Size(268, 249);
			this.tTreeView.TabIndex = 0;
			this.tTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tTreeView_ItemDrag);
			// 
			// FormAAA
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.tTreeView);
			this.Name = "FormAAA";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FormAAA";
			this.Load += new System.EventHandler(this.FormAAA_Load);
			this.ResumeLayout(false);
		}

		private TTreeView tTreeView;
	}
}
