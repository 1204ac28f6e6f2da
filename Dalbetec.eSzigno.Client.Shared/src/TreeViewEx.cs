/*
 * Highlights tree nodes whose text contains a filter string, ignoring case, together with all
 * their ancestors. Setting Filter first clears every node's highlight, then walks the tree again
 * marking matches; a null or empty filter leaves all nodes cleared. Every node must be a
 * TreeNodeEx, because both walks cast each one.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
namespace Dalbetec.eSzigno.Client.Shared
{
	public class TreeViewEx : System.Windows.Forms.TreeView
	{
		private string mFilter;

		public string Filter
		{
			get
			{
				return this.mFilter;
			}
			set
			{
				this.mFilter = value;
				OnFilterChanged();
			}
		}

		private void OnFilterChanged()
		{
			BeginUpdate();

			// Reset must run first, since setEnabled only ever switches highlighting on.
			reset(Nodes);
			setEnabled(Nodes);

			EndUpdate();
		}

		void reset(TreeNodeCollection nodeCollection)
		{
			foreach (TreeNodeEx t in nodeCollection)
			{
				if(t.Nodes.Count > 0)
				{
					reset(t.Nodes);
				}
				t.FilterOff();
			}
		}

		void setEnabled(TreeNodeCollection nodeCollection)
		{
			foreach (TreeNodeEx t in nodeCollection)
			{
				if(t.Nodes.Count > 0)
				{
					setEnabled(t.Nodes);
				}
				if(!string.IsNullOrEmpty(mFilter))
				{
					if(t.Text.ToUpper().Contains(mFilter.ToUpper()))
					{
						t.Enabled = true;
					}
				}
			}
		}
	}

	public class TreeNodeEx : TreeNode
	{
		bool mEnabled;
		Color mFilteredBackColor = Color.LightBlue;
		Color mOriginalBackColor;

		public TreeNodeEx()
			: base()
		{
			// Kept so that clearing the filter restores the colour the node had when it was built.
			this.mOriginalBackColor = this.BackColor;
		}

		public TreeNodeEx(string text) :
			base(text)
		{
			this.mOriginalBackColor = this.BackColor;
		}

		public bool Enabled
		{
			set
			{
				this.mEnabled = value;
				this.OnEnabledChanged();
			}
			get 
			{
				return this.mEnabled;
			}
		}

		public Color FilteredBackColor
		{
			get
			{
				return this.mFilteredBackColor;
			}
			set
			{
				this.mFilteredBackColor = value;
			}
		}

		private void OnEnabledChanged()
		{
			if (this.mEnabled)
			{
				this.BackColor = mFilteredBackColor;
				// Enabling the parent runs its own setter, so the highlight climbs to the root;
				// the parent then takes this node's filtered colour.
				if(Parent != null)
				{
					((TreeNodeEx)this.Parent).Enabled = true;
					((TreeNodeEx)this.Parent).BackColor = mFilteredBackColor;
				}
			}
			else
			{
				this.BackColor = mOriginalBackColor;
			}
		}

		public void FilterOff()
		{
			this.Enabled = false; 
		}
	}
}
