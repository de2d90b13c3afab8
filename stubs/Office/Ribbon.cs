// Stand-in for the VSTO 2010 ribbon (Microsoft.Office.Tools.Ribbon) and Word's application factory
// (Microsoft.Office.Tools.Word): ribbon controls that keep their properties; the host raises the
// ribbon's Load (OnLoad) and a button's Click (PerformClick).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
    public class RibbonControlEventArgs : EventArgs { }
    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButtonGroup CreateRibbonButtonGroup() { return new RibbonButtonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonToggleButton CreateRibbonToggleButton() { return new RibbonToggleButton(); }
        public RibbonLabel CreateRibbonLabel() { return new RibbonLabel(); }
        public RibbonSeparator CreateRibbonSeparator() { return new RibbonSeparator(); }
    }

    public class RibbonComponent : Component
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public Image Image { get; set; }
        public bool Visible { get; set; } = true;
        /// <summary>
        /// In this stub these layout calls do nothing. In VSTO, SuspendLayout and ResumeLayout
        /// pause and resume the control's layout logic, and PerformLayout forces a layout pass.
        /// Here they exist only so that ribbon designer code which calls them still compiles and
        /// runs.
        /// </summary>
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
        internal virtual IEnumerable<RibbonComponent> Children { get { return new RibbonComponent[0]; } }
    }

    public class RibbonTab : RibbonComponent
    {
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
        public string KeyTip { get; set; }
        internal override IEnumerable<RibbonComponent> Children { get { return Groups; } }
    }

    public class RibbonGroup : RibbonComponent
    {
        public List<RibbonComponent> Items { get; } = new List<RibbonComponent>();
        internal override IEnumerable<RibbonComponent> Children { get { return Items; } }
    }

    public class RibbonButtonGroup : RibbonGroup { }
    public class RibbonSeparator : RibbonComponent { }

    public class RibbonLabel : RibbonComponent
    {
        public bool ShowLabel { get; set; } = true;
    }

    public class RibbonButton : RibbonComponent
    {
        public event RibbonControlEventHandler Click;

        /// <summary> The user clicks the button </summary>
        public virtual void PerformClick()
        {
            if (Click != null)
                Click(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        public bool Checked { get; set; }

        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }

    public class RibbonBase : Component
    {
        public RibbonBase(RibbonFactory factory) { Factory = factory; }

        public RibbonFactory Factory { get; private set; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public event RibbonUIEventHandler Load;
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }

        /// <summary> Office loads the ribbon </summary>
        public void OnLoad()
        {
            if (Load != null)
                Load(this, new RibbonUIEventArgs());
        }

        /// <summary> The control of that name on the ribbon's tabs </summary>
        public T Control<T>(string name) where T : RibbonComponent
        {
            Func<RibbonComponent, IEnumerable<RibbonComponent>> all = null;
            all = c => new[] { c }.Concat(c.Children.SelectMany(all));
            return Tabs.SelectMany(all).OfType<T>().Single(c => c.Name == name);
        }
    }
}

namespace Microsoft.Office.Tools.Word
{
    /// <summary> What the VSTO runtime hands an add-in to create its host items </summary>
    public class ApplicationFactory
    {
        public Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory() { return new Microsoft.Office.Tools.Ribbon.RibbonFactory(); }
    }
}
