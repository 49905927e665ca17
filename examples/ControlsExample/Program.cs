using System;
using System.Drawing;
using System.Windows.Forms;
using CYBEVIO.Controls;

// A window with a Band of three items and a NumericUpDownEx; each event is written to the console.
class Program
{
	[STAThread]
	static void Main()
	{
		Form form = new Form();
		form.Text = "CYBEVIO.Controls";
		form.ClientSize = new Size(300, 260);

		Band band = new Band();
		band.ShowSelection = true;
		band.Location = new Point(10, 10);
		band.Size = new Size(280, 200);
		foreach (string name in new string[] { "First", "Second", "Third" })
		{
			BandItem item = new BandItem();
			item.Text = name;
			band.BandItems.Add(item);
		}
		band.ItemClicked += delegate(object sender, ItemClickedEventArgs e)
		{
			Console.WriteLine("ItemClicked: " + e.Item.Text + ", Selected: " + e.Item.Selected);
		};
		band.ItemCheckChanged += delegate(object sender, ItemClickedEventArgs e)
		{
			Console.WriteLine("ItemCheckChanged: " + e.Item.Text + ", Checked: " + e.Item.Checked);
		};

		NumericUpDownEx number = new NumericUpDownEx();
		number.Location = new Point(10, 225);
		number.Maximum = 10;
		number.ValueChanged += delegate { Console.WriteLine("ValueChanged: " + number.Value); };

		form.Controls.Add(band);
		form.Controls.Add(number);
		Application.Run(form);
	}
}
