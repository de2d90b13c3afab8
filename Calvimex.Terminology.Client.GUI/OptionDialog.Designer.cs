namespace Calvimex.Terminology.Client.GUI
{
  partial class OptionDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionDialog));
      this.OptionsTC = new System.Windows.Forms.TabControl();
      this.DatabaseOptions = new System.Windows.Forms.TabPage();
      this.panel2 = new System.Windows.Forms.Panel();
      this.cbCheckCaseSensitivve = new System.Windows.Forms.CheckBox();
      this.cbEnableTermMining = new System.Windows.Forms.CheckBox();
      this.CancelBt = new System.Windows.Forms.Button();
      this.OkBt = new System.Windows.Forms.Button();
      this.cbKeepDefault = new System.Windows.Forms.CheckBox();
      this.DatabaseTreeView = new Calvimex.Terminology.Client.GUI.DatabaseTreeView();
      this.DocumentOptions = new System.Windows.Forms.TabPage();
      this.panDocOptions = new System.Windows.Forms.Panel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.btCancel2 = new System.Windows.Forms.Button();
      this.btOK2 = new System.Windows.Forms.Button();
      this.OptionsTC.SuspendLayout();
      this.DatabaseOptions.SuspendLayout();
      this.panel2.SuspendLayout();
      this.DocumentOptions.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // OptionsTC
      // 
      this.OptionsTC.Controls.Add(this.DatabaseOptions);
      this.OptionsTC.Controls.Add(this.DocumentOptions);
      resources.ApplyResources(this.OptionsTC, "OptionsTC");
      this.OptionsTC.Name = "OptionsTC";
      this.OptionsTC.SelectedIndex = 0;
      // 
      // DatabaseOptions
      // 
      this.DatabaseOptions.Controls.Add(this.panel2);
      this.DatabaseOptions.Controls.Add(this.DatabaseTreeView);
      resources.ApplyResources(this.DatabaseOptions, "DatabaseOptions");
      this.DatabaseOptions.Name = "DatabaseOptions";
      this.DatabaseOptions.UseVisualStyleBackColor = true;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.cbCheckCaseSensitivve);
      this.panel2.Controls.Add(this.cbEnableTermMining);
      this.panel2.Controls.Add(this.CancelBt);
      this.panel2.Controls.Add(this.OkBt);
      this.panel2.Controls.Add(this.cbKeepDefault);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // cbCheckCaseSensitivve
      // 
      resources.ApplyResources(this.cbCheckCaseSensitivve, "cbCheckCaseSensitivve");
      this.cbCheckCaseSensitivve.Name = "cbCheckCaseSensitivve";
      this.cbCheckCaseSensitivve.UseVisualStyleBackColor = true;
      // 
      // cbEnableTermMining
      // 
      resources.ApplyResources(this.cbEnableTermMining, "cbEnableTermMining");
      this.cbEnableTermMining.Name = "cbEnableTermMining";
      this.cbEnableTermMining.UseVisualStyleBackColor = true;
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
      // cbKeepDefault
      // 
      resources.ApplyResources(this.cbKeepDefault, "cbKeepDefault");
      this.cbKeepDefault.Name = "cbKeepDefault";
      this.cbKeepDefault.UseVisualStyleBackColor = true;
      // 
      // DatabaseTreeView
      // 
      resources.ApplyResources(this.DatabaseTreeView, "DatabaseTreeView");
      this.DatabaseTreeView.HideSelection = false;
      this.DatabaseTreeView.Name = "DatabaseTreeView";
      this.DatabaseTreeView.SelectedSetting = null;
      // 
      // DocumentOptions
      // 
      this.DocumentOptions.Controls.Add(this.panDocOptions);
      this.DocumentOptions.Controls.Add(this.panel1);
      resources.ApplyResources(this.DocumentOptions, "DocumentOptions");
      this.DocumentOptions.Name = "DocumentOptions";
      this.DocumentOptions.UseVisualStyleBackColor = true;
      // 
      // panDocOptions
      // 
      this.panDocOptions.BackColor = System.Drawing.Color.White;
      this.panDocOptions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      resources.ApplyResources(this.panDocOptions, "panDocOptions");
      this.panDocOptions.Name = "panDocOptions";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.pictureBox1);
      this.panel1.Controls.Add(this.btCancel2);
      this.panel1.Controls.Add(this.btOK2);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::Calvimex.Terminology.Client.GUI.Properties.Resources.TaskInspectorWarning;
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // btCancel2
      // 
      resources.ApplyResources(this.btCancel2, "btCancel2");
      this.btCancel2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btCancel2.Name = "btCancel2";
      this.btCancel2.UseVisualStyleBackColor = true;
      // 
      // btOK2
      // 
      resources.ApplyResources(this.btOK2, "btOK2");
      this.btOK2.Name = "btOK2";
      this.btOK2.UseVisualStyleBackColor = true;
      this.btOK2.Click += new System.EventHandler(this.OkBt_Click);
      // 
      // OptionDialog
      // 
      this.AcceptButton = this.OkBt;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.CancelBt;
      this.Controls.Add(this.OptionsTC);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OptionDialog";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OptionDialog_FormClosed);
      this.OptionsTC.ResumeLayout(false);
      this.DatabaseOptions.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.DocumentOptions.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TabControl OptionsTC;
    private System.Windows.Forms.TabPage DatabaseOptions;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Button CancelBt;
    private System.Windows.Forms.Button OkBt;
    private System.Windows.Forms.TabPage DocumentOptions;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button btCancel2;
    private System.Windows.Forms.Button btOK2;
    private DatabaseTreeView DatabaseTreeView;
    private System.Windows.Forms.CheckBox cbKeepDefault;
    private System.Windows.Forms.Panel panDocOptions;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox cbEnableTermMining;
    private System.Windows.Forms.CheckBox cbCheckCaseSensitivve;
  }
}
