using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CYBEVIO.Controls;
using Xunit;

namespace CYBEVIO.Tests
{
	public class ControlsTests
	{
		// Raises a protected On... method, as the control's own input handling does.
		internal static void Raise(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
				.Invoke(control, new object[] { e });
		}

		static Band BandOf(params string[] names)
		{
			Band band = new Band();
			foreach (string name in names)
			{
				BandItem item = new BandItem();
				item.Text = name;
				band.BandItems.Add(item);
			}
			return band;
		}

		static void Click(BandItem item)
		{
			Raise(item.Controls.OfType<Label>().Single(), "OnClick", EventArgs.Empty);
		}

		static bool LooksClicked(BandItem item)
		{
			return item.Controls.OfType<Label>().Single().Font.Bold;
		}

		[Fact]
		public void ItemsAreLaidOutFromTheTopAndAgainAfterARemoval()
		{
			Ui.Run(() =>
			{
				Band band = BandOf("a", "b", "c");
				Assert.Equal(new[] { 5, 75, 145 }, band.BandItems.Cast<BandItem>().Select(i => i.Top));

				band.BandItems.Remove(band.BandItems[0]);
				Assert.Equal(new[] { "b", "c" }, band.BandItems.Cast<BandItem>().Select(i => i.Text));
				Assert.Equal(new[] { 5, 75 }, band.BandItems.Cast<BandItem>().Select(i => i.Top));
			});
		}

		[Fact]
		public void AClickNamesTheItemAndClearsTheOthersLook()
		{
			Ui.Run(() =>
			{
				Band band = BandOf("a", "b", "c");
				List<string> clicked = new List<string>();
				band.ItemClicked += (s, e) => clicked.Add(e.Item.Text);

				Click(band.BandItems[0]);
				Click(band.BandItems[2]);

				Assert.Equal(new[] { "a", "c" }, clicked);
				Assert.False(LooksClicked(band.BandItems[0]));
				Assert.True(LooksClicked(band.BandItems[2]));
				Assert.Null(band.SelectedItem);
			});
		}

		[Fact]
		public void WithShowSelectionOnlyTheLastClickedStaysSelected()
		{
			Ui.Run(() =>
			{
				Band band = new Band();
				band.ShowSelection = true;
				band.BandItems = BandOf("a", "b").BandItems;

				Click(band.BandItems[0]);
				Click(band.BandItems[1]);

				Assert.False(band.BandItems[0].Selected);
				Assert.True(band.BandItems[1].Selected);
				Assert.Same(band.BandItems[1], band.SelectedItem);
			});
		}

		[Fact]
		public void TickingAnItemNamesItAsChecked()
		{
			Ui.Run(() =>
			{
				Band band = BandOf("a", "b");
				List<string> changes = new List<string>();
				band.ItemCheckChanged += (s, e) => changes.Add(e.Item.Text + "=" + e.Item.Checked);

				band.BandItems[1].Controls.OfType<CheckBox>().Single().Checked = true;

				Assert.Equal(new[] { "b=True" }, changes);
			});
		}

		[Fact]
		public void NumericUpDownExClampsTypedTextOnEnterAndStepsWithinTheRange()
		{
			Ui.Run(() =>
			{
				NumericUpDownEx number = new NumericUpDownEx();
				number.Maximum = 10;
				int changes = 0;
				number.ValueChanged += (s, e) => changes++;
				TextBox text = number.Controls.OfType<TextBox>().Single();
				VScrollBar scroll = number.Controls.OfType<VScrollBar>().Single();

				text.Text = "25";
				Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				Assert.Equal(10m, number.Value);
				Assert.Equal(1, changes);

				Raise(scroll, "OnScroll", new ScrollEventArgs(ScrollEventType.SmallDecrement, 0));
				Assert.Equal(10m, number.Value);
				Raise(scroll, "OnScroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 0));
				Assert.Equal(9m, number.Value);

				number.Value = 0;
				Raise(scroll, "OnScroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 0));
				Assert.Equal(0m, number.Value);
				Raise(scroll, "OnScroll", new ScrollEventArgs(ScrollEventType.SmallDecrement, 0));
				Assert.Equal(1m, number.Value);

				// The range can be set while the box is empty.
				text.Text = "";
				number.Maximum = 5;
				number.Minimum = 1;
				Assert.Equal("", text.Text);
			});
		}
	}
}
