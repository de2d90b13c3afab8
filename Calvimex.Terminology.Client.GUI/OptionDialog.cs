/*
 * Shows an application configuration for editing. Assigning it in the constructor fills the data
 * source tree, three check boxes and one marking panel per marking setting. Closing with OK writes
 * all of them back into that same configuration object. Both OK buttons share one handler that
 * sets the OK result before closing, and any other close result leaves the configuration as it
 * was.
 */
using System;
using System.Windows.Forms;
using Calvimex.Terminology.Settings;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Calvimex.Terminology.Client.GUI
{
  public partial class OptionDialog : Form
  {

    public OptionDialog(IAppConfiguration configuration)
    {
      InitializeComponent();
      Configuration = configuration;
    }


    private void OkBt_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void btCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void OptionDialog_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (this.DialogResult != DialogResult.OK)
        return;

      if (_configuration == null)
        return;

      _configuration.RememberDatabaseSetting = cbKeepDefault.Checked;
      _configuration.ClientSettings.EnableTermMining = cbEnableTermMining.Checked;

      _configuration.ClientSettings.CaseSensitive = cbCheckCaseSensitivve.Checked;

      // A null tree selection keeps the existing current data source.
      if (DatabaseTreeView.SelectedSetting != null)
        _configuration.CurrentDataSourceSetting = DatabaseTreeView.SelectedSetting;

      // The marking list is rebuilt from the panels, walking the controls from last to first to
      // undo the reversed load order. Settings [A, B] were added as B, spacer, A, spacer, so the
      // loop meets A at index 2 before B at index 0. Reading Settings also writes each panel's
      // edits into its object.
      _configuration.ClientSettings.MarkingSettings.Clear();
      for (int i = panDocOptions.Controls.Count - 1; i >= 0; i--)
      {
        Control control = panDocOptions.Controls[i];

        if (control is MarkingOptionPanel)
          _configuration.ClientSettings.MarkingSettings.Add(((MarkingOptionPanel)control).Settings);
      }
    }


    #region Properties
    [Browsable(false)]
    public IEnumerable<IDataSourceSettings> DatabaseSettings
    {
      get
      {
        return DatabaseTreeView.Settings;
      }
    }



    [Browsable(false)]
    IAppConfiguration Configuration
    {
      get
      {
        return _configuration;
      }
      set
      {
        // Removes marking panels and spacers left from an earlier configuration before new ones
        // are added.
        ClearDocOptionsPanel();

        _configuration = value;
        if (_configuration != null)
        {
          DatabaseTreeView.Settings = _configuration.AvailableDataBases;
          DatabaseTreeView.SelectedSetting = _configuration.CurrentDataSourceSetting;
          cbKeepDefault.Checked = _configuration.RememberDatabaseSetting;
          cbEnableTermMining.Checked = _configuration.ClientSettings.EnableTermMining;
          cbCheckCaseSensitivve.Checked = _configuration.ClientSettings.CaseSensitive;

          for (int i = _configuration.ClientSettings.MarkingSettings.Count - 1; i >= 0; i--)
          {
            MarkingOptionPanel markingOption = new MarkingOptionPanel();
            markingOption.Name = _configuration.ClientSettings.MarkingSettings.ElementAt(i).Type.ToString();
            markingOption.Text = _configuration.ClientSettings.MarkingSettings.ElementAt(i).Label;
            markingOption.Settings = _configuration.ClientSettings.MarkingSettings.ElementAt(i);
            markingOption.Dock = DockStyle.Top;
            panDocOptions.Controls.Add(markingOption);

            // A spacer 5 pixels high, also docked to the top, is added after each marking panel to
            // separate neighbouring panels.
            Panel panel = new Panel();
            panel.Dock = DockStyle.Top;
            panel.Size = new System.Drawing.Size(panel.Size.Width, 5);
            panDocOptions.Controls.Add(panel);
          }
        }
        else
        {
          // Without a configuration, the tree is emptied and the keep-default box is unchecked;
          // the other two check boxes keep their state.
          cbKeepDefault.Checked = false;
          DatabaseTreeView.Settings = null;
        }
      }
    }


    void ClearDocOptionsPanel()
    {
      foreach (Control control in panDocOptions.Controls)
      {
        if (control is MarkingOptionPanel || control is Panel)
          panDocOptions.Controls.Remove(control);
      }
    }

    #endregion


    #region Private Members

    IAppConfiguration _configuration;

    #endregion

  }
}
