/*
 * Borderless, centered splash window that shows the Splash image and has no taskbar entry. It
 * contains no timing or closing logic, so showing and closing it is left to the caller.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Properties;

namespace Neurotec.ActivationWizardDotNet.Forms
{
	public class SplashScreenForm : Form
	{
		#region Fields

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private PictureBox pictureBox1;
		#endregion

		#region Main method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Auto-generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashScreenForm));
			this.pictureBox1 = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Resources.Splash;
			this.pictureBox1.Location = new Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(420, 300);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// SplashScreenForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new Size(420, 300);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SplashScreen";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The picture box auto-sizes to the image while the client area stays fixed at 420 by 300,
		/// so any part of a larger image falls outside the window.
		/// </summary>
		public SplashScreenForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}
	}
}
