namespace Calvimex.Terminology.Client.GUI
{
  partial class MarkingOptionPanel
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox groupMarkingOption;
    private System.Windows.Forms.Panel panSettings;
    private System.Windows.Forms.TextBox tbColor;
    private System.Windows.Forms.TextBox tbCharFormat;
    private System.Windows.Forms.Label labColor;
    private System.Windows.Forms.Label labCharFormat;
    private System.Windows.Forms.CheckBox cbMarkType;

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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkingOptionPanel));
            this.groupMarkingOption = new System.Windows.Forms.GroupBox();
            this.panSettings = new System.Windows.Forms.Panel();
            this.tbColor = new System.Windows.Forms.TextBox();
            this.tbCharFormat = new System.Windows.Forms.TextBox();
            this.labColor = new System.Windows.Forms.Label();
            this.labCharFormat = new System.Windows.Forms.Label();
            this.cbMarkType = new System.Windows.Forms.CheckBox();
            this.groupMarkingOption.SuspendLayout();
            this.panSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupMarkingOption
            // 
            resources.ApplyResources(this.groupMarkingOption, "groupMarkingOption");
            this.groupMarkingOption.Controls.Add(this.panSettings);
            this.groupMarkingOption.Controls.Add(this.cbMarkType);
            this.groupMarkingOption.Name = "groupMarkingOption";
            this.groupMarkingOption.TabStop = false;
            // 
            // panSettings
            // 
            resources.ApplyResources(this.panSettings, "panSettings");
            this.panSettings.Controls.Add(this.tbColor);
            this.panSettings.Controls.Add(this.tbCharFormat);
            this.panSettings.Controls.Add(this.labColor);
            this.panSettings.Controls.Add(this.labCharFormat);
            this.panSettings.Name = "panSettings";
            // 
            // tbColor
            // 
            resources.ApplyResources(this.tbColor, "tbColor");
            this.tbColor.Name = "tbColor";
            // 
            // tbCharFormat
            // 
            resources.ApplyResources(this.tbCharFormat, "tbCharFormat");
            this.tbCharFormat.Name = "tbCharFormat";
            // 
            // labColor
            // 
            resources.ApplyResources(this.labColor, "labColor");
            this.labColor.Name = "labColor";
            // 
            // labCharFormat
            // 
            resources.ApplyResources(this.labCharFormat, "labCharFormat");
            this.labCharFormat.Name = "labCharFormat";
            // 
            // cbMarkType
            // 
            resources.ApplyResources(this.cbMarkType, "cbMarkType");
            this.cbMarkType.Name = "cbMarkType";
            this.cbMarkType.UseVisualStyleBackColor = true;
            this.cbMarkType.CheckedChanged += new System.EventHandler(this.cbMarkType_CheckedChanged);
            // 
            // MarkingOptionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupMarkingOption);
            this.Name = "MarkingOptionPanel";
            this.Load += new System.EventHandler(this.MarkingOptionPanel_Load);
            this.BackColorChanged += new System.EventHandler(this.MarkingOptionPanel_BackColorChanged);
            this.groupMarkingOption.ResumeLayout(false);
            this.groupMarkingOption.PerformLayout();
            this.panSettings.ResumeLayout(false);
            this.panSettings.PerformLayout();
            this.ResumeLayout(false);

    }

    #endregion
  }
}
