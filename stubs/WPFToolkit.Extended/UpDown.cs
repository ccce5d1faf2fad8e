// Stand-in for the up/down controls of the old Extended WPF Toolkit (WPFToolkit.Extended.dll, not served
// by any registry): a text box with up and down buttons, the value kept within Minimum and Maximum,
// ValueChanged raised when it changes. Only the members the SPT Device Manager uses.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// Both spin buttons and leaving the text box lead into Set, which clamps to any Minimum and
    /// Maximum, rewrites the text with FormatString and raises ValueChanged only on a real change,
    /// with the old and new values boxed by the subclass's Typed.
    /// </summary>
    public abstract class UpDownBase : UserControl
    {
        private TextBox Text_Box = new TextBox();
        protected decimal? Current_Value, Minimum_Value, Maximum_Value;
        protected decimal Step = 1;

        public string FormatString { get; set; }
        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        protected UpDownBase()
        {
            RepeatButton up = new RepeatButton { Content = "▲", FontSize = 7 };
            RepeatButton down = new RepeatButton { Content = "▼", FontSize = 7 };
            up.Click += (sender, e) => Set(Current_Value.GetValueOrDefault() + Step);
            down.Click += (sender, e) => Set(Current_Value.GetValueOrDefault() - Step);
            Text_Box.LostFocus += (sender, e) => Set_Text();

            UniformGrid buttons = new UniformGrid { Rows = 2, Width = 16 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel.SetDock(buttons, Dock.Right);
            DockPanel panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(Text_Box);
            Content = panel;
        }

        private void Set_Text()
        {
            decimal typed;
            if (decimal.TryParse(Text_Box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out typed))
                Set(typed);
            else
                Set(null);
        }

        /// <summary>Keeps the value within the limits, shows it and raises ValueChanged when it changed.</summary>
        protected void Set(decimal? value)
        {
            if (value.HasValue && Minimum_Value.HasValue && value < Minimum_Value)
                value = Minimum_Value;
            if (value.HasValue && Maximum_Value.HasValue && value > Maximum_Value)
                value = Maximum_Value;

            object old_value = Typed(Current_Value);
            bool changed = value != Current_Value;
            Current_Value = value;
            Text_Box.Text = value.HasValue ? value.Value.ToString(FormatString, CultureInfo.CurrentCulture) : "";
            if (changed && ValueChanged != null)
                ValueChanged(this, new RoutedPropertyChangedEventArgs<object>(old_value, Typed(value)));
        }

        protected abstract object Typed(decimal? value);
    }

    public class IntegerUpDown : UpDownBase
    {
        /// <summary>
        /// These are plain properties in this stub, unlike the toolkit's dependency properties, so
        /// they cannot be data-bound or styled.
        /// </summary>
        public int? Value { get { return (int?)Current_Value; } set { Set(value); } }
        public int? Minimum { get { return (int?)Minimum_Value; } set { Minimum_Value = value; Set(Current_Value); } }
        public int? Maximum { get { return (int?)Maximum_Value; } set { Maximum_Value = value; Set(Current_Value); } }
        public int Increment { get { return (int)Step; } set { Step = value; } }

        protected override object Typed(decimal? value)
        {
            return (int?)value;
        }
    }

    public class DecimalUpDown : UpDownBase
    {
        public decimal? Value { get { return Current_Value; } set { Set(value); } }
        public decimal? Minimum { get { return Minimum_Value; } set { Minimum_Value = value; Set(Current_Value); } }
        public decimal? Maximum { get { return Maximum_Value; } set { Maximum_Value = value; Set(Current_Value); } }
        public decimal Increment { get { return Step; } set { Step = value; } }

        protected override object Typed(decimal? value)
        {
            return value;
        }
    }
}
