/*
 * Edits one marking settings object. Assigning Settings copies its character format, color and
 * mark-type flag into two text boxes and a check box, and reading Settings writes the controls
 * back into that same object. The check box enables or disables the panel that holds the text
 * boxes, and Text is shown as the group box caption.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Client.GUI
{
  [ToolboxBitmap(typeof(System.Windows.Forms.Panel))]
  public partial class MarkingOptionPanel : UserControl
  {
    public MarkingOptionPanel()
    {
      InitializeComponent();
      // The settings panel starts enabled only if the check box is checked; the CheckedChanged
      // handler keeps it in step afterwards.
      panSettings.Enabled = cbMarkType.Checked;
    }


    public MarkingOptionPanel(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();

      panSettings.Enabled = cbMarkType.Checked;
    }


    IMarkingSettings _settings;

    public IMarkingSettings Settings
    {
      // Copies the controls into the assigned object before returning it; with nothing assigned,
      // the getter returns null and changes nothing.
      get
      {
        GetValues();
        return _settings;
      }
      set
      {
        _settings = value;
        SetValues();
      }
    }


    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override string Text
    {
      get
      {

        return groupMarkingOption.Text;
      }
      set
      {
        groupMarkingOption.Text = value;
      }
    }


    [Browsable(true)]
    public override DockStyle Dock
    {
      get
      {
        return base.Dock;
      }

      set
      {
        base.Dock = value;
      }
    }

    private void cbMarkType_CheckedChanged(object sender, EventArgs e)
    {
      panSettings.Enabled = cbMarkType.Checked;
    }

    private void MarkingOptionPanel_BackColorChanged(object sender, EventArgs e)
    {
      // Keeps the group box on the system control color whatever back color the panel itself gets.
      groupMarkingOption.BackColor = System.Drawing.SystemColors.Control;
    }

    private void MarkingOptionPanel_Load(object sender, EventArgs e)
    {
      groupMarkingOption.BackColor = System.Drawing.SystemColors.Control;
    }

    void GetValues()
    {
      if (_settings == null)
        return;

      _settings.CharacterFormat = tbCharFormat.Text;
      _settings.Color = tbColor.Text;
      _settings.MarkType = cbMarkType.Checked;
    }

    void SetValues()
    {
      if (_settings == null)
        return;

      tbCharFormat.Text = _settings.CharacterFormat;
      tbColor.Text = _settings.Color;
      cbMarkType.Checked = _settings.MarkType;
    }
  }
}
