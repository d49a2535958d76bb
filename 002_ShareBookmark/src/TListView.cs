/*
 * Shows a Manager's project nodes as a ListView, one item per node, and links each item and node
 * both ways through the item's Tag and the node's Object. Populate rebuilds the list, and the Get
 * overloads convert between items and nodes for the selection, edit and lookup helpers. Dragging
 * an item carries a clone of its node. While the drag is over the list, the pointer's spot on the
 * hovered item decides the outcome: near the right or bottom edge, a thin button marks an
 * insertion point for a move; elsewhere on the item, the item is highlighted as a merge target. On
 * drop the same test is repeated and routed to MoveProject or, after confirmation, AppendProject.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BiConnection;

namespace ShareBookmark
{
    public class TListView:ListView
    {
        /// <summary>
        /// GetPos tests right before under, so a point in the item's bottom-right corner counts as
        /// right.
        /// </summary>
        private enum CursorPosition:byte { none, ontext, right, under };

        private Manager _manager;
        private ListViewItem _selecteditem;
        /// <summary>
        /// Reused only as a drag insertion marker; it stays hidden until MoveUnderscore gives it
        /// new bounds.
        /// </summary>
        private Button _button=new Button();

        public TListView()
        {
            _button.ClientSize=new Size(40,5);
            _button.AutoSize=false;
            _button.Text="...";
            _button.Visible=false;
            this.Controls.Add(_button);
        }

        /// <summary>
        /// ListView.Clear removes columns as well as items. If Projects is null, the list is left
        /// empty.
        /// </summary>
        public void Populate(Manager manager)
        {
            _manager=manager;
            this.Clear();
            if(_manager.Projects!=null)
            {
                foreach (XXmlNode node in _manager.Projects)
                {
                    AddToView(node);
                }
            }
        }

        public void AddToView(XXmlNode node)
        {
            // Uses image index 0 of the attached image list. Setting both Tag and Object lets
            // either Get overload find its partner without searching.
            ListViewItem item=Items.Add(node.NodeName,0);
            item.Tag=node;
            node.Object=item;
        }

        public XXmlNode Get(ListViewItem item)
        {
            // Returns null for a null item or for an item whose Tag holds something other than an
            // XXmlNode.
            XXmlNode node=(item==null?null:item.Tag as XXmlNode);
            return node;
        }

        public ListViewItem Get(XXmlNode node)
        {
            // The node must be non-null. The result is null if the node's Object is not a
            // ListViewItem.
            ListViewItem item=node.Object as ListViewItem;
            return item;
        }

        public ListViewItem SelectedItem
        {
            get 
            {
                // Returns null when no item or several items are selected.
                if(SelectedItems.Count!=1)
                    return null;
                return SelectedItems[0];
            }
        }

        public XXmlNode SelectedProject()
        {
            ListViewItem item = SelectedItem;
            return Get(item);
        }

        /// <summary>
        /// Linear scan over item bounds in client coordinates; the first item whose bounds contain
        /// the point is returned.
        /// </summary>
        public ListViewItem GetItemAt(Point pt)
        {
            foreach (ListViewItem item in Items)
            {
                Rectangle bound=item.Bounds;
                if(bound.Contains(pt))
                    return item;
            }
            return null;
        }

        public XXmlNode GetNodeAt(int x,int y)
        {
            // x and y are screen coordinates, such as those carried by drag events.
            Point pt=this.PointToClient(new Point(x,y)); 
            ListViewItem item=GetItemAt(pt);
            XXmlNode node=Get(item);
            return node;
        }

        public void SelectProject(XXmlNode node)
        {
            this.Focus();
            ListViewItem item=Get(node);
            if (item != null)
            { 
                item.Selected = true;
                item.Focused = true;
                EnsureVisible(item.Index);
            }
        }

        public  void EditProject(XXmlNode node)
        {
            this.Focus();
            ListViewItem item=Get(node);
            if (item != null)
            { 
                item.Selected = true;
                item.Focused = true;
                EnsureVisible(item.Index);
                // BeginEdit throws InvalidOperationException unless the list's LabelEdit property
                // is true.
                item.BeginEdit();
            }
        }

        public void Edit()
        {
            if(!CanEdit())
                return;

            this.Focus();
            // CanEdit has confirmed that exactly one item is selected, so index 0 exists.
            ListViewItem item=SelectedItems[0];
            EnsureVisible(item.Index);
            item.BeginEdit();
        }

        #region Functions

        /// <summary>
        /// CanEdit, CanDelete and CanOpen all apply the same test: exactly one item is selected.
        /// </summary>
        public bool CanEdit()
        {
            return (Items.Count>0 && SelectedItems.Count==1 );
        }

        public bool CanDelete()
        {
            return (Items.Count>0 && SelectedItems.Count==1 );
        }

        public bool CanOpen()
        {
            return (Items.Count>0 && SelectedItems.Count==1 );
        }

        #endregion //functions

        #region Drag and Drop
        //*********************************************************
        //
        //  Drag and drop
        //
        //*********************************************************

        //occurs when dragging an item
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            XXmlNode node=Get(e.Item as ListViewItem);
            if(node==null)
                return;

            //copy the node !!!
            //otherwise the node in manager.doc (node created from xml doc) is put in DragDropDarg

            this.DoDragDrop(node.Clone(),DragDropEffects.All);
        }

        /// <summary>
        /// Remembers the item highlighted as a merge target. Passing null deselects only the
        /// remembered item.
        /// </summary>
        private void Select(ListViewItem item)
        {
            if(item==null)
            {
                if(_selecteditem!=null)
                    _selecteditem.Selected=false;
            }
            else
                item.Selected=true;
            _selecteditem=item;
        }


        private CursorPosition GetPos(DragEventArgs e,ref ListViewItem item)
        {
            CursorPosition cp = CursorPosition.none;
            // Drag event coordinates are screen based, so they are converted before the item hit
            // test.
            Point ptOrigine = this.PointToClient(new Point(e.X, e.Y));

            item = GetItemAt(ptOrigine);
            if (item == null)
                return cp;

            Rectangle rcBounds = item.Bounds;
            // Example: for bounds X=0, Y=20, W=100, H=18, the under strip spans (0,28)-(100,38)
            // and the right strip spans (80,20)-(100,38). The point (90,30) lies in both and
            // yields right.
            Rectangle rcIns = Rectangle.FromLTRB(rcBounds.X,
                rcBounds.Y + rcBounds.Height - 10,
                rcBounds.X + rcBounds.Width,
                rcBounds.Y + rcBounds.Height);

            Rectangle rcRight = Rectangle.FromLTRB(rcBounds.X + rcBounds.Width - 20,
                rcBounds.Y,
                rcBounds.X + rcBounds.Width,
                rcBounds.Y + rcBounds.Height);

            if (rcRight.Contains(ptOrigine))
                cp = CursorPosition.right;
            else if (rcIns.Contains(ptOrigine))
                cp = CursorPosition.under;
            else cp = CursorPosition.ontext;
            return cp;
        }

        private CursorPosition MoveUnderscore(DragEventArgs e)
        {
            ListViewItem item = null;
            CursorPosition cp = GetPos(e, ref item);

            switch (cp)
            {
                case CursorPosition.under:
                    e.Effect = DragDropEffects.Move;

                    // The marker is 3 px tall, straddles the item's bottom edge and is shifted 5
                    // px right.
                    Rectangle rcBounds = item.Bounds;
                    Rectangle rcUnder = new Rectangle(rcBounds.X + 5,
                        rcBounds.Y + rcBounds.Height - 2, rcBounds.Width, 3);
                    _button.Bounds = rcUnder;
                    _button.Visible = true;
                    // While a move marker is shown, the merge highlight is cleared so the two cues
                    // never appear together.
                    Select(null);
                    break;

                case CursorPosition.right:
                    e.Effect = DragDropEffects.Move;
                    Rectangle rcItem = item.Bounds;
                    // A 5 px wide marker starting at the item's right edge, as tall as the item.
                    Rectangle rcRight = new Rectangle(rcItem.X + rcItem.Width,
                        rcItem.Y, 5,
                        rcItem.Height);
                    _button.Bounds = rcRight;
                    _button.Visible = true;
                    Select(null);
                    break;

                case CursorPosition.ontext:
                    _button.Visible = false;
                    // Copy signals a merge of the dragged node into this item rather than a
                    // reposition.
                    e.Effect = DragDropEffects.Copy;
                    Select(item);
                    break;

                case CursorPosition.none:
                default:
                    _button.Visible = false;
                    Select(null);
                    break;
            }
            return cp;
        }

        private void HideUnderscore()
        {
            _button.Visible = false;
        }

        private void CheckDragData(DragEventArgs e)
        {
            // Any drag not carrying an XXmlNode is refused, and the marker is not updated.
            if (!e.Data.GetDataPresent(typeof(XXmlNode)))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            MoveUnderscore(e);
        }

        //occurs when dragged item is dropped here
        protected override void OnDragDrop(DragEventArgs e)
        {
            ListViewItem item = null;
            // The position is recomputed from the drop point instead of relying on the last
            // DragOver result.
            HideUnderscore();
            CursorPosition cp = GetPos(e, ref item);
            if (cp == CursorPosition.none || item == null)
                return;

            XXmlNode target = Get(item);
            if (target == null)
                return;

            // For drags started in this list, this is the clone made in OnItemDrag, not the node
            // held by the manager.
            XXmlNode source = e.Data.GetData(typeof(XXmlNode)) as XXmlNode;

            switch (cp)
            {
                case CursorPosition.ontext:
                    {
                        // A merge changes both projects, so it proceeds only after the user
                        // answers Yes.
                        string str = "You are about to merge profiles: '"
                            + target.NodeName + "'  and '"
                            + source.NodeName + "'\nAre you sure you want to do that?";
                        DialogResult result = MessageBox.Show(this, str, "Merging",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                            _manager.AppendProject(source, target);
                        break;
                    }

                case CursorPosition.right:
                case CursorPosition.under:
                    // Right and under are treated identically here; only the marker's placement
                    // during the drag differs.
                    _manager.MoveProject(source, target);
                    break;
                default:
                    break;
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            CheckDragData(e);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            // The marker is hidden so it does not stay on screen after the drag leaves the list.
            HideUnderscore();
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            CheckDragData(e);
        }

        #endregion //drag and drop
    }
}
