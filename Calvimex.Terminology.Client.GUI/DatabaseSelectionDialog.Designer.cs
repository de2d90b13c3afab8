namespace Calvimex.Terminology.Client.GUI
{
    partial class DatabaseSelectionDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSelectionDialog));
            this.cbKeepDefault = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.CancelBt = new System.Windows.Forms.Button();
            this.OkBt = new System.Windows.Forms.Button();
            this.DatabaseTreeView = new DatabaseTreeView();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbKeepDefault
            // 
            resources.ApplyResources(this.cbKeepDefault, "cbKeepDefault");
            this.cbKeepDefault.Name = "cbKeepDefault";
            this.cbKeepDefault.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.CancelBt);
            this.panel1.Controls.Add(this.cbKeepDefault);
            this.panel1.Controls.Add(this.OkBt);
            this.panel1.Name = "panel1";
            // 
            // CancelBt
            // 
            resources.ApplyResources(this.CancelBt, "CancelBt");
            this.CancelBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBt.Name = "CancelBt";
            this.CancelBt.UseVisualStyleBackColor = true;
            // 
            // OkBt
            // 
            resources.ApplyResources(this.OkBt, "OkBt");
            this.OkBt.Name = "OkBt";
            this.OkBt.UseVisualStyleBackColor = true;
            this.OkBt.Click += new System.EventHandler(this.OkBt_Click);
            // 
            // DatabaseTreeView
            // 
            resources.ApplyResources(this.DatabaseTreeView, "DatabaseTreeView");
            this.DatabaseTreeView.Name = "DatabaseTreeView";
            this.DatabaseTreeView.SelectedSetting = null;
            this.DatabaseTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.DatabaseTreeView_AfterSelect);
            // 
            // DatabaseSelectionDialog
            // 
            this.AcceptButton = this.OkBt;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBt;
            this.Controls.Add(this.DatabaseTreeView);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseSelectionDialog";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button CancelBt;
        private System.Windows.Forms.Button OkBt;
        public DatabaseTreeView DatabaseTreeView;
        public System.Windows.Forms.CheckBox cbKeepDefault;
    }
}
