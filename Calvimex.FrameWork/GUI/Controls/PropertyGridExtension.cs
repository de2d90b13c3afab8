/*
 * Extends PropertyGrid by reading its non-public child controls through reflection when it is
 * built: the toolbar, the property pages button, the description pane and the grid view. Some of
 * these are exposed as properties. Initialize runs in both constructors, so the properties that
 * use _docComment have a control to work on. When the selected object changes, the tabs added for
 * the previous object are cleared. If the new object has a public PropertyTabs property holding an
 * IList<Type>, each of those types is added as a document tab and the toolbar items are adjusted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

namespace Calvimex.FrameWork.GUI.Controls
{
    [
        ToolboxBitmap(typeof(PropertyGrid))
    ]
    public class PropertyGridExtension : PropertyGrid
    {
        ToolStrip _toolBar;
        ToolStripButton _propertiesButton;
        Control _docComment;
        Control _propertyGridView;

        public PropertyGridExtension() : base()
        {
            Initialize();
        }

        /// <summary>
        /// The page argument is not used; this works the same as the parameterless constructor.
        /// </summary>
        public PropertyGridExtension(PropertyTab page) : base()
        {
            Initialize();
        }

        void Initialize()
        {
            // Private fields of a base class are not found through a derived type, so each lookup
            // goes through the PropertyGrid type itself. InvokeMember throws MissingFieldException
            // if a field name does not exist.
            _toolBar = (ToolStrip)GetPropertyGridBaseType().InvokeMember("toolStrip",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this,
                null);
            _propertiesButton = (ToolStripButton)GetPropertyGridBaseType().InvokeMember(
                "btnViewPropertyPages", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField,
                null, this, null);
            // The description pane's two labels are then read from its own runtime type and made
            // transparent, so DocCommentBackGroundColor and DocCommentImage show through behind
            // the title and description text.
            _docComment = (Control)GetPropertyGridBaseType().InvokeMember("doccomment",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
            _propertyGridView = (Control)GetPropertyGridBaseType().InvokeMember("gridView",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
            ((Control)_docComment.GetType().InvokeMember("m_labelTitle",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, _docComment,
                null)).BackColor = Color.Transparent;
            ((Control)_docComment.GetType().InvokeMember("m_labelDesc",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, _docComment,
                null)).BackColor = Color.Transparent;
            DrawFlatToolbar = true;
        }

        /// <summary>
        /// Walks up BaseType from the runtime type until it reaches PropertyGrid. For a class Foo :
        /// PropertyGridExtension the walk is Foo, then PropertyGridExtension, then PropertyGrid.
        /// </summary>
        Type GetPropertyGridBaseType()
        {
            var type = this.GetType();
            while(type != typeof(PropertyGrid))
                type = type.BaseType;
            return type;
        }

        [
            Category("ToolBar")
        ]
        public ToolStrip ToolBar
        {
            get { return _toolBar; }
        }

        [
            Category("CommentBar")
        ]
        public Color DocCommentBackGroundColor
        {
            get { return _docComment.BackColor; }
            set { _docComment.BackColor = value; }
        }

        [
            Category("CommentBar")
        ]
        public ImageLayout DocCommentBackgroundImageLayout
        {
            get { return _docComment.BackgroundImageLayout; }
            set { _docComment.BackgroundImageLayout = value; }
        }

        [
            Category("CommentBar")
        ]
        public Image DocCommentImage
        {
            get { return _docComment.BackgroundImage; }
            set { _docComment.BackgroundImage = value; }
        }

        public Control PropertyGridView
        {
            get { return _propertyGridView; }
        }

        /// <summary>
        /// Follows Parent links up from the selected item until it reaches the root item; the
        /// result is null when nothing is selected.
        /// </summary>
        protected GridItem RootGridItem
        {
            get
            {
                var item = SelectedGridItem;
                while(item != null && item.GridItemType != GridItemType.Root)
                    item = item.Parent;
                return item;
            }
        }

        protected override void OnSelectedObjectsChanged(EventArgs e)
        {
            // The base call comes first. Clearing both scopes afterwards removes the tabs added
            // for the previous object, so tabs do not pile up across selections.
            base.OnSelectedObjectsChanged(e);
            PropertyTabs.Clear(PropertyTabScope.Component);
            PropertyTabs.Clear(PropertyTabScope.Document);
            if(SelectedObject == null)
                return;

            AddPropertyTabPagesFromSelectedObject();
        }

        private void AddPropertyTabPagesFromSelectedObject()
        {
            var selType = SelectedObject.GetType();
            // This checks only that the property exists. Its value must still be an IList<Type>,
            // such as a List<Type> or a Type[]. Any other value becomes null through the as cast,
            // and no tabs are added.
            if(selType.GetProperty("PropertyTabs") == null) return; // No PropertyPages available


            // Get Property for the selected Object and get Property PropertyPages
            const BindingFlags bFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;
            var tabTypes = selType.InvokeMember("PropertyTabs", bFlags, null, SelectedObject, null)
                as IList<Type>;
            if(tabTypes == null) return; // No PropertyPages available.

            foreach (var tabType in tabTypes)
            {
                // Document scope matches the Clear call in OnSelectedObjectsChanged, so these tabs
                // last only until the selection changes.
                PropertyTabs.AddTabType(tabType, PropertyTabScope.Document);
            }
            // An empty list takes the default path, which leaves the toolbar unchanged.
            if(tabTypes.Count > 0)
                OrganizeToolbarsWithCustomTabPages();
            else
                OrganizeToolbarsDefault();
        }

        void OrganizeToolbarsDefault()
        {
        }

        void OrganizeToolbarsWithCustomTabPages()
        {
            // The loop stops before the last item. Every other item is shown and enabled, and the
            // last one is hidden; with 8 items, indices 0 to 6 are shown and 7 is hidden.
            for(var i = 0;i < ToolBar.Items.Count - 1;i++)
            {
                ToolBar.Items[i].Visible = true;
                ToolBar.Items[i].Enabled = true;
            }
            ToolBar.Items[ToolBar.Items.Count - 1].Visible = false;
        }
    }
}
