/*
 * Shows a topmost window of word matches: a text box with the current text above an owner-drawn
 * list of IWord entries, each marked with an icon by its type. ChangeDataSource replaces the list
 * and the stored sequence, and double-clicking an entry raises ItemSelected with the IWord at the
 * same position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calvimex.FrameWork.GUI.Controls;
using Calvimex.Terminology.Client.GUI.Properties;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology.Client.GUI
{
    public class InputResultDialog : Form
    {
        IEnumerable<IWord> _currentData;

        private System.ComponentModel.IContainer components;
        private TextBox textBox1;
        private Panel panel1;
        private ImageListBox lbInputData;

        public InputResultDialog()
        {
            InitializeComponent();

            // The order of adding sets the icon indexes used in ChangeDataSource: Term is 0 and
            // Dont is 1.
            var list = new ImageList();
            list.Images.Add(Resources.Term);
            list.Images.Add(Resources.Dont);

            lbInputData.ImageList = list;
        }

        public void ChangeDataSource(IEnumerable<IWord> data, string currentText)
        {
            // Kept so a double-click can map a list index back to its IWord, since items are added
            // in the same enumeration order.
            _currentData = data;
            textBox1.Text = currentText;
            lbInputData.Items.Clear();
            foreach (var word in data)
            {
                
                // Only Dont gets the forbidden icon; every other type shows the term icon.
                if (word.Type== WordType.Dont)
                {
                    lbInputData.Items.Add(new ImageListBoxItem(word.Text, 1));
                }
                else
                {
                    lbInputData.Items.Add(new ImageListBoxItem(word.Text, 0));
                }
            }
        }

        public event ItemSelectEventHandler ItemSelected;

        private void lbInputData_DoubleClick(object sender, EventArgs e)
        {
            if (lbInputData.SelectedIndex < 0)
            {
                return; // nothing to do.
            }

            // Count() and ElementAt enumerate the stored sequence again on each double-click.
            if (lbInputData.SelectedIndex > _currentData.Count() - 1)
            {
                // can't happen, but doesn't hurt to have it.
                return;
            }
            var evt = ItemSelected;
            if (evt != null)
            {
                evt(new ItemSelectEventArgs(_currentData.ElementAt(lbInputData.SelectedIndex)));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form starts disabled, topmost and manually positioned; the list is owner-drawn and
        /// has no image list until the constructor assigns one.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new TextBox();
            this.panel1 = new Panel();
            this.lbInputData = new ImageListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = DockStyle.Top;
            this.textBox1.Location = new Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(292, 20);
            this.textBox1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbInputData);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(292, 246);
            this.panel1.TabIndex = 2;
            // 
            // lbInputData
            // 
            this.lbInputData.Dock = DockStyle.Fill;
            this.lbInputData.DrawMode = DrawMode.OwnerDrawFixed;
            this.lbInputData.FormattingEnabled = true;
            this.lbInputData.ImageList = null;
            this.lbInputData.Location = new Point(0, 0);
            this.lbInputData.Name = "lbInputData";
            this.lbInputData.Size = new Size(292, 246);
            this.lbInputData.TabIndex = 1;
            this.lbInputData.DoubleClick += new EventHandler(this.lbInputData_DoubleClick);
            // 
            // InputResultDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(292, 266);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.textBox1);
            this.Enabled = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputResultDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Term matches";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
