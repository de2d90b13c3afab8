namespace Calvimex.Terminology.Client.GUI
{
    partial class AddDatabaseDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDatabaseDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.CancelBt = new System.Windows.Forms.Button();
            this.OkBt = new System.Windows.Forms.Button();
            this.tbDatabase = new System.Windows.Forms.TextBox();
            this.tbLanguage = new System.Windows.Forms.TextBox();
            this.tbRegion = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.CancelBt);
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
            // tbDatabase
            // 
            resources.ApplyResources(this.tbDatabase, "tbDatabase");
            this.tbDatabase.Name = "tbDatabase";
            // 
            // tbLanguage
            // 
            resources.ApplyResources(this.tbLanguage, "tbLanguage");
            this.tbLanguage.Name = "tbLanguage";
            this.tbLanguage.Leave += new System.EventHandler(this.tbLanguage_Leave);
            // 
            // tbRegion
            // 
            resources.ApplyResources(this.tbRegion, "tbRegion");
            this.tbRegion.Name = "tbRegion";
            this.tbRegion.Leave += new System.EventHandler(this.tbRegion_Leave);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // AddDatabaseDialog
            // 
            this.AcceptButton = this.OkBt;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBt;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbRegion);
            this.Controls.Add(this.tbLanguage);
            this.Controls.Add(this.tbDatabase);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDatabaseDialog";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button CancelBt;
        private System.Windows.Forms.Button OkBt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox tbLanguage;
        public System.Windows.Forms.TextBox tbRegion;
        public System.Windows.Forms.TextBox tbDatabase;
    }
}
