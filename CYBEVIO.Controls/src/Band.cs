using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CYBEVIO.Controls
{
	[DefaultEvent("ItemClicked")]
	public class Band : System.Windows.Forms.UserControl
	{
		private int counter=0;
		private bool isSmallBandItem=false;
		private bool showSelected=false;
        
        private ItemClickedEventHandler itemClickedEvent;
		[Description("Raised when a Band Item is Clicked")]
        public event ItemClickedEventHandler ItemClicked
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				itemClickedEvent+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                itemClickedEvent-=value;
			}
		}

		private ItemClickedEventHandler itemCheckedEvent;
		[Description("Raised when the check status of a band item has changed")]
		public event ItemClickedEventHandler ItemCheckChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				itemCheckedEvent+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				itemCheckedEvent-=value;
			}
		}

        private BandItemCollection itemColl;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.VScrollBar vScrollItems;
		private System.Windows.Forms.Panel pnlItems;

		public Band()
		{
			InitializeComponent();
            itemColl=new BandItemCollection();
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			BackColor=Color.Transparent;

			itemColl.OnItemAdded+=new ItemAddEventHandler(itemColl_OnItemAdded);
            itemColl.OnItemRemoved+=new ItemRemoveEventHandler(itemColl_OnItemRemoved);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support. Do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.vScrollItems = new System.Windows.Forms.VScrollBar();
            this.pnlItems = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // vScrollItems
            // 
            this.vScrollItems.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollItems.Enabled = false;
            this.vScrollItems.Location = new System.Drawing.Point(231, 0);
            this.vScrollItems.Name = "vScrollItems";
            this.vScrollItems.Size = new System.Drawing.Size(17, 168);
            this.vScrollItems.TabIndex = 0;
            this.vScrollItems.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollItems_Scroll);
            // 
            // pnlItems
            // 
            this.pnlItems.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.pnlItems.BackColor = System.Drawing.Color.Transparent;
            this.pnlItems.Location = new System.Drawing.Point(0, 0);
            this.pnlItems.Name = "pnlItems";
            this.pnlItems.Size = new System.Drawing.Size(232, 168);
            this.pnlItems.TabIndex = 1;
            this.pnlItems.SizeChanged += new System.EventHandler(this.pnlItems_SizeChanged);
            this.pnlItems.MouseLeave += new System.EventHandler(this.pnlItems_MouseLeave);
            // 
            // Band
            // 
            this.Controls.Add(this.pnlItems);
            this.Controls.Add(this.vScrollItems);
            this.Name = "Band";
            this.Size = new System.Drawing.Size(248, 168);
            this.SizeChanged += new System.EventHandler(this.Band_SizeChanged);
            this.MouseLeave += new System.EventHandler(this.Band_MouseLeave);
            this.ResumeLayout(false);

		}
		#endregion

        #region vscroll handling
		private void vScrollItems_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// set auto scroll pos for pnlItems
			pnlItems.SetBounds(pnlItems.Left,-vScrollItems.Value,pnlItems.Width,pnlItems.Height);
		}
		#endregion

		private void Band_SizeChanged(object sender, System.EventArgs e)
		{
		}

		#region itemcoll events
		private void itemColl_OnItemAdded(int itemPosition)
		{
			AddBandItem(itemColl[itemPosition]);
        }

		/// <summary>
		/// The whole panel is rebuilt because every position depends on the item before it. The
		/// counter is reset so that names start from 0 again.
		/// </summary>
		private void itemColl_OnItemRemoved(int itemPosition)
		{
			pnlItems.Controls.Clear();
			counter=0;
			foreach(BandItem item in itemColl)
				AddBandItem(item);
		}
		#endregion

		#region Public properties

		[Browsable(false)]
		public BandItem SelectedItem
		{
			get
			{
				// Returns the first selected item, or null when none is selected.
				foreach(BandItem item in itemColl)
				{
					if(item.Selected)
						return item;
				}
				return null;
			}
		}

		[Browsable(false)]
		public BandItemCollection BandItems
		{
			get
			{
				return itemColl;
			}
			set
			{
				// The contents are copied into the existing collection, so the add and remove
				// handlers wired in the constructor stay attached.
				itemColl.Copy(value);
				pnlItems.Controls.Clear();
				counter=0;
				foreach(BandItem item in itemColl)
					AddBandItem(item);
			}
		}

		[Browsable(true)]
		public bool SmallBandItem
		{
			get
			{
				return isSmallBandItem;
			}
			set
			{
				// Only items added after this change get the new size and margin. Existing items
				// keep theirs.
				isSmallBandItem=value;
			}
		}

		[Browsable(true)]
		public bool ShowSelection
		{
			get
			{
				return showSelected;
			}
			set
			{
				showSelected=value;
			}
		}
		#endregion

		#region Private Methods

		private void AddBandItem(BandItem newItem)
		{
			int margin=5;

			if(isSmallBandItem)
				margin=2;
			else
				margin=5;
		
			pnlItems.SuspendLayout();
			this.SuspendLayout();
			pnlItems.Controls.Add(newItem);

			if(!isSmallBandItem)
				newItem.Size=new System.Drawing.Size(270,60);
			else
				newItem.Size=new System.Drawing.Size(192,30);

			// Each item takes its height plus a margin above and below. Three large items give
			// 3*60 + 3*(5*2) = 210.
			pnlItems.Size=new System.Drawing.Size(pnlItems.Width,itemColl.Count*newItem.Height+itemColl.Count*(margin*2));
			// One item slot is subtracted from the panel height. Three large items give 210 -
			// (5+60+5) = 140.
			vScrollItems.Maximum=pnlItems.Height-(margin+newItem.Height+margin);
			newItem.BackColor=Color.Transparent;

			newItem.ShowSelection=showSelected;

			// Each item is placed below the previous item's Top, so items must be added in
			// collection order. For large items the tops are 5, 75, 145.
			if(itemColl.IndexOf(newItem)>0)
				newItem.Location=new System.Drawing.Point(margin,itemColl[itemColl.IndexOf(newItem)-1].Top+newItem.Height+(margin*2));
			else
				newItem.Location=new System.Drawing.Point(margin,margin);
			
			newItem.Name="itemName"+counter.ToString();
			newItem.TabIndex=itemColl.Count+1;
			// Handlers are removed before being added so that an item placed again after a rebuild
			// is never subscribed twice and never raises duplicate events.
			newItem.OnItemClick-=new EventHandler(newItem_OnItemClick);
			newItem.CheckedChanged-=new EventHandler(newItem_CheckedChanged);
			newItem.OnItemSelected-=new EventHandler(newItem_OnItemSelected);
			newItem.OnItemClick+=new EventHandler(newItem_OnItemClick);
			newItem.CheckedChanged+=new EventHandler(newItem_CheckedChanged);
			newItem.OnItemSelected+=new EventHandler(newItem_OnItemSelected);
			pnlItems.ResumeLayout(false);
			this.ResumeLayout(false);
			counter++;
		}

		#endregion

		private void pnlItems_SizeChanged(object sender, System.EventArgs e)
		{
			// Scrolling is only enabled when the items are at least as tall as the control.
			if(pnlItems.Height<this.Height)
				vScrollItems.Enabled=false;
			else
				vScrollItems.Enabled=true;
			Invalidate();
		}

		private void newItem_OnItemClick(object sender, System.EventArgs e)
		{
			// clear other items
			foreach(BandItem item in itemColl)
			{
				if (item!=(BandItem)sender)
					item.ClearClicked();
			}
			if (itemClickedEvent!=null)
				itemClickedEvent(this, new ItemClickedEventArgs((BandItem)sender));
		}

		private void newItem_CheckedChanged(object sender, System.EventArgs e)
		{
			if(itemCheckedEvent != null)
				itemCheckedEvent(this,new ItemClickedEventArgs((BandItem)sender));
		}

		private void newItem_OnItemSelected(object sender, System.EventArgs e)
		{
			// clear other items
			foreach(BandItem item in itemColl)
			{
				if (item!=(BandItem)sender)
					item.ClearSelection();
			}
		}

		private void pnlItems_MouseLeave(object sender, System.EventArgs e)
		{

		}

		private void Band_MouseLeave(object sender, System.EventArgs e)
		{
		}
	}
}
