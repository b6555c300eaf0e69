/*
 * Hosts WPF content inside a Windows Forms user control: the ElementHost fills the whole control,
 * and the caller assigns its Child.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.UI
{
    /// <summary>
    /// Element host for any wpf forms
    /// </summary>
    public class WPFHost : UserControl
    {
        /// <summary>
        /// This is public so callers can set Child. Child starts as null, so the control shows
        /// nothing until it is set.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost WPFControl;

        public WPFHost()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.WPFControl = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // WPFControl
            // 
            this.WPFControl.AutoSize = true;
            this.WPFControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WPFControl.Location = new System.Drawing.Point(0, 0);
            this.WPFControl.Name = "WPFControl";
            this.WPFControl.Size = new System.Drawing.Size(366, 796);
            this.WPFControl.TabIndex = 0;
            this.WPFControl.Text = "elementHost1";
            this.WPFControl.Child = null;
            // 
            // WPFHost
            // 
            this.Controls.Add(this.WPFControl);
            this.MinimumSize = new System.Drawing.Size(200, 300);
            this.Name = "WPFHost";
            this.Size = new System.Drawing.Size(366, 796);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
    }
}
