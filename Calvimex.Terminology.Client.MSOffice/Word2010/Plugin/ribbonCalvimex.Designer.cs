namespace Calvimex.Terminology.Client.MSOffice.Word2010.Plugin
{
    partial class ribbonCalvimex : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ribbonCalvimex()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ribbonCalvimex));
            Microsoft.Office.Tools.Ribbon.RibbonTab tabCalvimex = this.Factory.CreateRibbonTab();
            this.ribgrpTerminology = this.Factory.CreateRibbonGroup();
            this.btTermActions = this.Factory.CreateRibbonButtonGroup();
            this.btTermMining = this.Factory.CreateRibbonButton();
            this.btTermChecking = this.Factory.CreateRibbonButton();
            this.lbStatus = this.Factory.CreateRibbonLabel();
            this.ribgrpLicMan = this.Factory.CreateRibbonGroup();
            this.btgrpLicManActivation = this.Factory.CreateRibbonButtonGroup();
            this.btLicManActivate = this.Factory.CreateRibbonButton();
            this.btLicManDeactivate = this.Factory.CreateRibbonButton();
            this.sepStatus = this.Factory.CreateRibbonSeparator();
            this.btRemoveSpecFormats = this.Factory.CreateRibbonButton();
            this.btTermAction2Group = this.Factory.CreateRibbonButtonGroup();
            this.rbgrpOptions = this.Factory.CreateRibbonGroup();
            this.btTermOptionGroup = this.Factory.CreateRibbonButtonGroup();
            this.btTermOptions = this.Factory.CreateRibbonButton();
            this.btTermHelp = this.Factory.CreateRibbonButton();
            this.btToogleLiveCheck = this.Factory.CreateRibbonToggleButton();
            tabCalvimex.SuspendLayout();
            this.ribgrpTerminology.SuspendLayout();
            this.btTermActions.SuspendLayout();
            this.ribgrpLicMan.SuspendLayout();
            this.btgrpLicManActivation.SuspendLayout();
            this.btTermAction2Group.SuspendLayout();
            this.rbgrpOptions.SuspendLayout();
            this.btTermOptionGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribgrpTerminology
            // 
            this.ribgrpTerminology.Items.Add(this.btTermActions);
            this.ribgrpTerminology.Items.Add(this.btTermAction2Group);
            resources.ApplyResources(this.ribgrpTerminology, "ribgrpTerminology");
            this.ribgrpTerminology.Name = "ribgrpTerminology";
            // 
            // btTermActions
            // 
            this.btTermActions.Items.Add(this.btTermMining);
            this.btTermActions.Items.Add(this.btTermChecking);
            this.btTermActions.Items.Add(this.lbStatus);
            resources.ApplyResources(this.btTermActions, "btTermActions");
            this.btTermActions.Name = "btTermActions";
            // 
            // btTermMining
            // 
            this.btTermMining.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.TermMine_16x16;
            resources.ApplyResources(this.btTermMining, "btTermMining");
            this.btTermMining.Name = "btTermMining";
            this.btTermMining.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btTermMining_Click);
            // 
            // btTermChecking
            // 
            this.btTermChecking.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.TermCheck_16x16;
            resources.ApplyResources(this.btTermChecking, "btTermChecking");
            this.btTermChecking.Name = "btTermChecking";
            this.btTermChecking.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btTermChecking_Click);
            // 
            // lbStatus
            // 
            resources.ApplyResources(this.lbStatus, "lbStatus");
            this.lbStatus.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.ledRed_16x15;
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.ShowLabel = false;
            // 
            // ribgrpLicMan
            // 
            this.ribgrpLicMan.Items.Add(this.btgrpLicManActivation);
            this.ribgrpLicMan.Items.Add(this.sepStatus);
            this.ribgrpLicMan.Items.Add(this.btRemoveSpecFormats);
            resources.ApplyResources(this.ribgrpLicMan, "ribgrpLicMan");
            this.ribgrpLicMan.Name = "ribgrpLicMan";
            // 
            // btgrpLicManActivation
            // 
            this.btgrpLicManActivation.Items.Add(this.btLicManActivate);
            this.btgrpLicManActivation.Items.Add(this.btLicManDeactivate);
            resources.ApplyResources(this.btgrpLicManActivation, "btgrpLicManActivation");
            this.btgrpLicManActivation.Name = "btgrpLicManActivation";
            // 
            // btLicManActivate
            // 
            this.btLicManActivate.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.Activate_16x16;
            resources.ApplyResources(this.btLicManActivate, "btLicManActivate");
            this.btLicManActivate.Name = "btLicManActivate";
            this.btLicManActivate.Visible = false;
            this.btLicManActivate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btLicManActivate_Click);
            // 
            // btLicManDeactivate
            // 
            this.btLicManDeactivate.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.deactivate;
            resources.ApplyResources(this.btLicManDeactivate, "btLicManDeactivate");
            this.btLicManDeactivate.Name = "btLicManDeactivate";
            this.btLicManDeactivate.Visible = false;
            this.btLicManDeactivate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btLicManDeactivate_Click);
            // 
            // sepStatus
            // 
            this.sepStatus.Name = "sepStatus";
            // 
            // btRemoveSpecFormats
            // 
            this.btRemoveSpecFormats.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.RemoveLastFormating_16x16;
            resources.ApplyResources(this.btRemoveSpecFormats, "btRemoveSpecFormats");
            this.btRemoveSpecFormats.Name = "btRemoveSpecFormats";
            this.btRemoveSpecFormats.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btRemoveSpecFormats_Click);
            // 
            // btTermAction2Group
            // 
            this.btTermAction2Group.Items.Add(this.btToogleLiveCheck);
            resources.ApplyResources(this.btTermAction2Group, "btTermAction2Group");
            this.btTermAction2Group.Name = "btTermAction2Group";
            // 
            // rbgrpOptions
            // 
            this.rbgrpOptions.Items.Add(this.btTermOptionGroup);
            resources.ApplyResources(this.rbgrpOptions, "rbgrpOptions");
            this.rbgrpOptions.Name = "rbgrpOptions";
            // 
            // btTermOptionGroup
            // 
            this.btTermOptionGroup.Items.Add(this.btTermOptions);
            this.btTermOptionGroup.Items.Add(this.btTermHelp);
            resources.ApplyResources(this.btTermOptionGroup, "btTermOptionGroup");
            this.btTermOptionGroup.Name = "btTermOptionGroup";
            // 
            // btTermOptions
            // 
            this.btTermOptions.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.Settings_32x32;
            resources.ApplyResources(this.btTermOptions, "btTermOptions");
            this.btTermOptions.Name = "btTermOptions";
            this.btTermOptions.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btTermOptions_Click);
            // 
            // btTermHelp
            // 
            this.btTermHelp.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.Help_16x16;
            resources.ApplyResources(this.btTermHelp, "btTermHelp");
            this.btTermHelp.Name = "btTermHelp";
            this.btTermHelp.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btTermHelp_Click);
            // 
            // btToogleLiveCheck
            // 
            this.btToogleLiveCheck.Image = Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources.TermCheckLive_16x16;
            resources.ApplyResources(this.btToogleLiveCheck, "btToogleLiveCheck");
            this.btToogleLiveCheck.Name = "btToogleLiveCheck";
            this.btToogleLiveCheck.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btToogleLiveCheck_Click);
            // 
            // tabCalvimex
            // 
            tabCalvimex.Groups.Add(this.ribgrpTerminology);
            tabCalvimex.Groups.Add(this.ribgrpLicMan);
            tabCalvimex.Groups.Add(this.rbgrpOptions);
            tabCalvimex.KeyTip = "Y";
            tabCalvimex.Name = "tabCalvimex";
            // 
            // ribbonCalvimex
            // 
            this.Name = "ribbonCalvimex";
            this.RibbonType = "Microsoft.Word.Document";
            this.Tabs.Add(tabCalvimex);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.ribbonCalvimex_Load);
            tabCalvimex.ResumeLayout(false);
            tabCalvimex.PerformLayout();
            this.ribgrpTerminology.ResumeLayout(false);
            this.ribgrpTerminology.PerformLayout();
            this.btTermActions.ResumeLayout(false);
            this.btTermActions.PerformLayout();
            this.ribgrpLicMan.ResumeLayout(false);
            this.ribgrpLicMan.PerformLayout();
            this.btgrpLicManActivation.ResumeLayout(false);
            this.btgrpLicManActivation.PerformLayout();
            this.btTermAction2Group.ResumeLayout(false);
            this.btTermAction2Group.PerformLayout();
            this.rbgrpOptions.ResumeLayout(false);
            this.rbgrpOptions.PerformLayout();
            this.btTermOptionGroup.ResumeLayout(false);
            this.btTermOptionGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonGroup ribgrpTerminology;
        internal Microsoft.Office.Tools.Ribbon.RibbonButtonGroup btTermActions;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btTermMining;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btTermChecking;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel lbStatus;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup ribgrpLicMan;
        internal Microsoft.Office.Tools.Ribbon.RibbonButtonGroup btgrpLicManActivation;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btLicManActivate;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btLicManDeactivate;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator sepStatus;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btRemoveSpecFormats;
        internal Microsoft.Office.Tools.Ribbon.RibbonButtonGroup btTermAction2Group;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup rbgrpOptions;
        internal Microsoft.Office.Tools.Ribbon.RibbonButtonGroup btTermOptionGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btTermOptions;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btTermHelp;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton btToogleLiveCheck;
    }
}
