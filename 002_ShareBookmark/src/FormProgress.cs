/*
 * Small status window that closes itself after a countdown. A one-second WinForms timer decrements
 * a seconds counter and closes the form at zero or below. Each WriteStatus resets the counter,
 * resizes the window to the message and repaints it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace ShareBookmark
{
	public partial class FormProgress : Form
	{
		const int LIVE_TIME =  5 ; // seconds

		int disposeFormTimer;

		public FormProgress()
		{
			InitializeComponent();
		}

		public FormProgress(string sTitle)
		{
			InitializeComponent();
			this.Text = sTitle;
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);

				disposeFormTimer = LIVE_TIME;

				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 1000;
				timer.Enabled = true;
				timer.Start();
				timer.Tick += new EventHandler(timer_tick);
				// A closed window is not shown again, so its timer goes with it.
				FormClosed += delegate { timer.Dispose(); };
			}
			catch
			{
				;
			}
		}

		private void timer_tick(object sender, EventArgs e)
		{
			disposeFormTimer--;

			// WriteStatus(s, 0) closes the window on the next tick, since 0 becomes -1.
			if (disposeFormTimer <= 0)
			{
				Close();
			}
		}

		public void WriteStatus(string s, int secs)
		{
			disposeFormTimer = secs;
			AdjustHeight(s);
			label.Text = s;
			Activate();
			// DoEvents lets the new text paint even while the caller keeps the UI thread busy.
			Application.DoEvents();
		}

		public void WriteStatus(string s)
		{
			WriteStatus(s, LIVE_TIME);
		}

		public void SetColor(Color color)
		{
			this.BackColor = color;
		}

		public void AdjustHeight(string s)
		{
			// Width never shrinks. With a client width of 292 and a message measured at 250 by 26,
			// the new client size is 292 by 32.
			Size bestSize = TextRenderer.MeasureText(s, label.Font,
					this.ClientSize, TextFormatFlags.WordBreak);
			this.ClientSize = new Size(
					this.ClientSize.Width > bestSize.Width ? this.ClientSize.Width : bestSize.Width,
					bestSize.Height + 6);
		}


	}
}
