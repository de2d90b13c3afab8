namespace Calvimex.Install
{
    using System.ComponentModel;

    /// <summary>
    /// Designer part of the custom action component.
    /// </summary>
    partial class Configuration
    {
        /// <summary>
        /// Container for the components used by this custom action.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Component Designer generated method that initializes the required components for this custom action to work correctly.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
