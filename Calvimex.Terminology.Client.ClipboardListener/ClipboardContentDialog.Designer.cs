namespace Calvimex.Terminology.Client.ClipboardListener
{
	partial class ClipboardContentDialog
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClipboardContentDialog));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tbCopyToClipboard = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rtClipboardContent = new MarkingRichTextBox();
			this.toolStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbCopyToClipboard});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// tbCopyToClipboard
			// 
			this.tbCopyToClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbCopyToClipboard, "tbCopyToClipboard");
			this.tbCopyToClipboard.Name = "tbCopyToClipboard";
			this.tbCopyToClipboard.Click += new System.EventHandler(this.tbCopyToClipboard_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rtClipboardContent);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// rtClipboardContent
			// 
			resources.ApplyResources(this.rtClipboardContent, "rtClipboardContent");
			this.rtClipboardContent.Name = "rtClipboardContent";
			// 
			// ClipboardContentDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "ClipboardContentDialog";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tbCopyToClipboard;
		private System.Windows.Forms.Panel panel1;
		private MarkingRichTextBox rtClipboardContent;
	}
}
