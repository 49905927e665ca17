/*
 * Provides a numeric entry box: a text box paired with a vertical scroll bar whose arrows step the
 * number by one, with the number held as text and clamped to a minimum and maximum. Keystrokes are
 * filtered so only digits, backspace and a sign-flipping minus reach the text, and typing only
 * marks a pending change. That pending flag is shared by the handlers: pressing Enter or leaving
 * the box clamps the text and reports it through ValueChanged, while scroll steps and property
 * setters report at once. The Value property reads the number back by parsing the text on every
 * call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CYBEVIO.Controls
{
    /// <summary>
    /// Makes ValueChanged the event a designer opens when the control is double-clicked.
    /// </summary>
    [System.ComponentModel.DefaultEvent("ValueChanged")] 
    public class NumericUpDownEx : System.Windows.Forms.UserControl {

        /// <summary>
        /// Backing delegate for ValueChanged; each raise site checks it for null and invokes it
        /// directly with empty EventArgs.
        /// </summary>
        private System.EventHandler ValueChangeEventHandler;
        [System.ComponentModel.Description("Raised when the control value changes")]
        public event System.EventHandler ValueChanged
        {
            // Synchronized locks on this instance, so add and remove calls run one at a time per
            // control.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                ValueChangeEventHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                ValueChangeEventHandler -= value;
            }
        }

    private System.Windows.Forms.TextBox txtNumeric;
    private System.Windows.Forms.VScrollBar vScrollNum;

    /// <summary>
    /// Starts with bounds 0 to 100 and no pending change; the text is set to the minimum after the
    /// designer code seeds it with "0".
    /// </summary>
    public NumericUpDownEx(){
      launchValueChanged = false;
      maxValue = 100;
      minValue = 0;
      InitializeComponent();
      SetStyle(System.Windows.Forms.ControlStyles.Opaque, true);
      BackColor = Color.Transparent;
      vScrollNum.Minimum = 0;
      vScrollNum.Maximum = 100;
      txtNumeric.Text = minValue.ToString();
    }

      /// <summary>
      /// True while typed or clamped text has not yet been reported; Validating consumes it, while
      /// Enter and scroll steps clear it because they report immediately.
      /// </summary>
      private System.Boolean launchValueChanged;
      private decimal maxValue;
      private decimal minValue;

      protected override void Dispose(bool disposing){
          if (disposing){
              if (components != null){
                  components.Dispose();
              }
          }
          base.Dispose(disposing);
      }

      #region Component Designer generated code
      private System.ComponentModel.Container components = null;

      private void InitializeComponent(){
          this.txtNumeric = new System.Windows.Forms.TextBox();
          this.vScrollNum = new System.Windows.Forms.VScrollBar();
          this.SuspendLayout();

          this.txtNumeric.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));

          this.txtNumeric.Location = new System.Drawing.Point(0, 0);
          this.txtNumeric.Name = "txtNumeric";
          this.txtNumeric.Size = new System.Drawing.Size(130, 20);
          this.txtNumeric.TabIndex = 0;
          this.txtNumeric.Text = "0";
          this.txtNumeric.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNumeric_KeyDown);
          this.txtNumeric.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumeric_KeyPress);
          this.txtNumeric.Validating += new System.ComponentModel.CancelEventHandler(this.txtNumeric_Validating);

          this.vScrollNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
          this.vScrollNum.Location = new System.Drawing.Point(130, 0);
          this.vScrollNum.Name = "vScrollNum";
          this.vScrollNum.Size = new System.Drawing.Size(20, 20);
          this.vScrollNum.TabIndex = 4;
          this.vScrollNum.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollNum_Scroll);

          this.Controls.Add(this.vScrollNum);
          this.Controls.Add(this.txtNumeric);
          this.Name = "NumericUpDownEx";
          this.Size = new System.Drawing.Size(152, 20);
          this.Resize += new System.EventHandler(this.NumericUpDownEx_Resize);

          this.ResumeLayout(false);
      }

      #endregion

      /// <summary>
      /// Enter clamps the typed number into range and always raises ValueChanged, then clears the
      /// pending flag so a later Validating does not report the same edit again.
      /// </summary>
      private void txtNumeric_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
        if (e.KeyData == System.Windows.Forms.Keys.Enter)
       	{ 
       		try
       		{
          	if (decimal.Parse(txtNumeric.Text) > maxValue)
          	{
          		txtNumeric.Text = maxValue.ToString();
          	}
          	else if (decimal.Parse(txtNumeric.Text) < minValue)
          	{
          		txtNumeric.Text = minValue.ToString();
          	}
          }
          catch
          {
          	// Text that will not parse, such as an empty box after backspacing, falls back to the
          	// minimum.
          	txtNumeric.Text = minValue.ToString();
          }
          if (ValueChangeEventHandler!=null)ValueChangeEventHandler(this, new EventArgs());
          launchValueChanged = false;
        }
      }

      /// <summary>
      /// Lets digits and backspace through as edits and swallows every other key, so a decimal
      /// point cannot be typed; '-' instead toggles the whole number's sign, turning "12" into
      /// "-12" and back, while "0" is left alone.
      /// </summary>
      private void txtNumeric_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
      {
        if (!IsNumeric (e.KeyChar.ToString()))
        {
          // backspace?
          if (e.KeyChar == 8){
            launchValueChanged = true;
            return;
          }
		      try
		      {
            if ((e.KeyChar == '-') && (txtNumeric.Text != "0")){
              txtNumeric.Text = (decimal.Negate(decimal.Parse(txtNumeric.Text))).ToString();
              launchValueChanged = true;
            }
          }
          catch
		      {
		      	// Negating empty text fails to parse and resets the box to the minimum.
		      	txtNumeric.Text = minValue.ToString();
            launchValueChanged = true;
		      }
          // Marks the key handled so the rejected character, including '-', never lands in the
          // text.
          e.Handled = true;
        }
        else
        {
          launchValueChanged = true;
        }
      }

      /// <summary>
      /// Pins the height to 20 pixels, the height the designer gives both child controls.
      /// </summary>
      private void NumericUpDownEx_Resize(object sender, System.EventArgs e)
      {
          if (this.Height != 20){
              this.Height = 20;
          }
      }

      /// <summary>
      /// Runs when focus leaves the text box: clamps the text, and raises ValueChanged only if a
      /// keystroke or this clamp left a pending change; with maximum 100, "250" becomes "100" and
      /// the event fires.
      /// </summary>
      private void txtNumeric_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
      	try
      	{
      		if (decimal.Parse(txtNumeric.Text) > maxValue)
      		{
      			txtNumeric.Text = maxValue.ToString();
      			launchValueChanged=true;
      		}
      		else if (decimal.Parse(txtNumeric.Text) < minValue)
      		{
      			txtNumeric.Text = minValue.ToString();
      			launchValueChanged=true;
      		}
      	}
      	catch
      	{
      		txtNumeric.Text = minValue.ToString();
      		launchValueChanged=true;
      	}
      	if ((launchValueChanged) && (ValueChangeEventHandler!=null))ValueChangeEventHandler (this, new EventArgs());
      	launchValueChanged = false;
      }

      /// <summary>
      /// Only the scroll event type drives the step; the scroll bar's own position is not read.
      /// </summary>
      private void vScrollNum_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
      {
        try
        {
          // With focus in the text box, Validating runs when the user later leaves it.
          txtNumeric.Focus();

          // Increment the value
          if(e.Type == ScrollEventType.SmallDecrement)
          {
            // On a vertical bar the top arrow sends SmallDecrement, so it raises the number; text
            // below the minimum is first lifted to it, so with range 0 to 100 "-5" becomes "0"
            // then "1", and "100" stays "100".
            if (decimal.Parse(txtNumeric.Text) < minValue)
            {
            	txtNumeric.Text = minValue.ToString();
            }
            if (decimal.Parse(txtNumeric.Text) < maxValue){
              txtNumeric.Text = ((decimal.Parse(txtNumeric.Text)) + 1).ToString();
            }
            else{
              txtNumeric.Text = maxValue.ToString();
            }
            launchValueChanged = false;
            if (ValueChangeEventHandler!=null)ValueChangeEventHandler(this, new EventArgs());
          }
          // Decrement the value
          else if(e.Type == ScrollEventType.SmallIncrement)
          {
          	// Mirror case for the bottom arrow: "150" with maximum 100 is pulled to "100" and then
          	// stepped to "99".
          	if (decimal.Parse(txtNumeric.Text) > maxValue)
          	{
          		txtNumeric.Text = maxValue.ToString();
          	}
            if (decimal.Parse(txtNumeric.Text) > minValue){
              txtNumeric.Text = ((decimal.Parse(txtNumeric.Text)) - 1).ToString();
            }
            else{
              txtNumeric.Text = minValue.ToString();
            }
            launchValueChanged = false;
            if (ValueChangeEventHandler!=null)ValueChangeEventHandler(this, new EventArgs());
          }
        }
        catch
        {
        	// Unparseable text, such as an empty box, is reset to the minimum and still reported.
        	txtNumeric.Text = minValue.ToString();
        	launchValueChanged = false;
        	if (ValueChangeEventHandler!=null)ValueChangeEventHandler(this, new EventArgs());
        }
      }

      /// <summary>
      /// True only for a non-empty string whose every character passes Char.IsDigit, which also
      /// accepts decimal digits from other Unicode scripts; KeyPress calls it with a single
      /// character.
      /// </summary>
      private bool IsNumeric(string str)
      {
        if (str==null || str == "")
          return false;
        bool result = true;
        for(int i=0;i<str.Length ;i++)
        {
          if ( ! Char.IsDigit(str, i))
          {
            result = false;
            break;
          }
        }
        return result;
      }

      [
       System.ComponentModel.Browsable(true),
       System.ComponentModel.Description("sets or gets the current control value"),
      ]
      public decimal Value
      {
        get
        {
          // Parses the text on each read, so it throws FormatException while the box is empty, for
          // example after backspacing everything.
          return decimal.Parse(txtNumeric.Text);
        }
        set
        {
        	// Clamps to the bounds and raises ValueChanged on every set, even when the text does
        	// not change.
        	try
        	{
          	// The bounds are not checked against each other; if they cross, the maximum wins: with
          	// minimum 10 and maximum 5, setting 7 shows "5".
          	if (value > maxValue)
          	{
          		txtNumeric.Text = maxValue.ToString();
          	}
          	else if (value < minValue)
          	{
          		txtNumeric.Text = minValue.ToString();
          	}
          	else
          	{
          		txtNumeric.Text = value.ToString();
          	}
          	if (ValueChangeEventHandler!=null)ValueChangeEventHandler (this, new EventArgs());
          }
          catch
          {
          	// An exception thrown by a ValueChanged subscriber lands here and resets the text to
          	// the minimum.
          	txtNumeric.Text = minValue.ToString();
          }
        }
      }

      [
       System.ComponentModel.Browsable(true),
       System.ComponentModel.Description("sets or gets the control maximum value"),
      ]
      public decimal Maximum
      {
        get
        {
          return maxValue;
        }
        set
        {
        	try
        	{
          	maxValue = value;
          }
          catch
          {
          	maxValue = decimal.MaxValue;
          }
          // Narrowing the range clamps the shown value, raising the event only when it moved. An
          // empty box is left for Enter or leaving the field to fill.
          if (decimal.TryParse(txtNumeric.Text, out decimal shown) && shown > maxValue)
          {
          	txtNumeric.Text = maxValue.ToString();
          	if (ValueChangeEventHandler!=null)ValueChangeEventHandler (this, new EventArgs());
          }
        }
      }
      
      [
       System.ComponentModel.Browsable(true),
       System.ComponentModel.Description("sets or gets the control minimum value"),
      ]
      public decimal Minimum
      {
        get
        {
          return minValue;
        }
        set
        {
        	try
        	{
          	minValue = value;
          }
          catch
          {
          	minValue = decimal.MinValue;
          }
          // Narrowing the range clamps the shown value, raising the event only when it moved. An
          // empty box is left for Enter or leaving the field to fill.
          if (decimal.TryParse(txtNumeric.Text, out decimal shown) && shown < minValue)
          {
          	txtNumeric.Text = minValue.ToString();
          	if (ValueChangeEventHandler!=null)ValueChangeEventHandler (this, new EventArgs());
          }
        }
      }
  }
}
