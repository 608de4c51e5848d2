// Stand-in for the MaterialDesignThemes library (MaterialDesignThemes.Wpf), which no registry here
// serves: a control that shows the name of its Kind as text, with only the kinds this program uses.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        Eye,
        EyeOff,
        Pencil,
        Wrench,
        Delete
    }

    public class PackIcon : Label
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new PropertyMetadata(PackIconKind.Eye, (d, e) => ((PackIcon)d).Content = e.NewValue.ToString()));

        public PackIcon() => Content = Kind.ToString();

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }
}
