using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYBEVIO.Controls
{
	/// <summary>
	/// One entry of a Band: its text beside a check box.
	/// </summary>
	public class BandItem : System.Windows.Forms.UserControl
	{
		private bool showSelection=false;
		private bool selected=false;

		public event EventHandler OnItemClick;
		public event EventHandler OnItemSelected;
		public event EventHandler CheckedChanged;

		private System.Windows.Forms.CheckBox chkItem;
		private System.Windows.Forms.Label lblText;

		public BandItem()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.chkItem = new System.Windows.Forms.CheckBox();
			this.lblText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// chkItem
			// 
			this.chkItem.Dock = System.Windows.Forms.DockStyle.Left;
			this.chkItem.Name = "chkItem";
			this.chkItem.Size = new System.Drawing.Size(20, 60);
			this.chkItem.TabIndex = 0;
			this.chkItem.CheckedChanged += new System.EventHandler(this.chkItem_CheckedChanged);
			// 
			// lblText
			// 
			this.lblText.BackColor = System.Drawing.Color.Transparent;
			this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblText.Name = "lblText";
			this.lblText.TabIndex = 1;
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblText.Click += new System.EventHandler(this.lblText_Click);
			// 
			// BandItem
			// 
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.chkItem);
			this.Name = "BandItem";
			this.Size = new System.Drawing.Size(270, 60);
			this.ResumeLayout(false);
		}
		#endregion

		public override string Text
		{
			get
			{
				return lblText.Text;
			}
			set
			{
				lblText.Text=value;
			}
		}

		public bool Checked
		{
			get
			{
				return chkItem.Checked;
			}
		}

		public bool ShowSelection
		{
			get
			{
				return showSelection;
			}
			set
			{
				showSelection=value;
			}
		}

		public bool Selected
		{
			get
			{
				return selected;
			}
		}

		public void ClearClicked()
		{
			lblText.Font=this.Font;
		}

		public void ClearSelection()
		{
			selected=false;
			lblText.BackColor=Color.Transparent;
			lblText.ForeColor=SystemColors.ControlText;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			lblText.Font=new Font(this.Font,FontStyle.Bold);
			if (showSelection)
			{
				selected=true;
				lblText.BackColor=SystemColors.Highlight;
				lblText.ForeColor=SystemColors.HighlightText;
				if (OnItemSelected!=null)
					OnItemSelected(this,e);
			}
			if (OnItemClick!=null)
				OnItemClick(this,e);
		}

		private void lblText_Click(object sender, System.EventArgs e)
		{
			OnClick(e);
		}

		private void chkItem_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CheckedChanged!=null)
				CheckedChanged(this,e);
		}
	}
}
