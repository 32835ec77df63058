/*
 * Shows a Wherigo object's qualified name as a horizontal row, from the outermost parent down to
 * the target, for example "Cave.Torch". A category icon appears before each name that has one. An
 * optional Suffix is added in bold after the last name. The whole row is rebuilt whenever Target
 * or Suffix changes. Names are bound to IdentifierName, so renames update live, but a change of
 * parent chain shows only after a rebuild.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Controls
{
    public class TargetControl : ContentControl
    {
        public static readonly DependencyProperty TargetProperty;
        public static readonly DependencyProperty SuffixProperty;

        public WigoObjectBase Target
        {
            get { return (WigoObjectBase)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public string Suffix
        {
            get { return (string)GetValue(SuffixProperty); }
            set { SetValue(SuffixProperty, value); }
        }

        static TargetControl()
        {
            TargetProperty = DependencyProperty.Register("Target", typeof(WigoObjectBase), typeof(TargetControl),
                new PropertyMetadata(null, OnTargetChanged));
            SuffixProperty = DependencyProperty.Register("Suffix", typeof(string), typeof(TargetControl),
                new PropertyMetadata(null, OnTargetChanged));
            // The control is not focusable, so it works purely as a label.
            FocusableProperty.OverrideMetadata(typeof(TargetControl), new FrameworkPropertyMetadata(false));
        }

        private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TargetControl)d;
            control.BuildContent();
        }

        private void BuildContent()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var target = Target;
            // Only the first text created is bold: the suffix when one is given, otherwise the
            // target's own name.
            bool firstString = true;

            if (Suffix != null)
            {
                var text = new TextBlock();
                text.FontWeight = FontWeights.Bold;
                text.SetBinding(TextBlock.TextProperty, new Binding { Source = this, Path = new PropertyPath(SuffixProperty) });
                panel.Children.Add(text);
                firstString = false;
            }

            // The loop walks from the target up through Parent and inserts at index 0, so the root
            // ends up first. For target Torch, parent Cave and suffix OnClick, the rows go
            // [OnClick], then [icon, Torch, ., OnClick], then [icon, Cave, ., icon, Torch, .,
            // OnClick].
            while (target != null)
            {
                if (!firstString)
                {
                    panel.Children.Insert(0, new TextBlock(new Run(".")));
                }

                var image = new TargetCategoryImage();
                image.Target = target;
                image.Height = 16;

                var text = new TextBlock();
                if (firstString)
                {
                    text.FontWeight = FontWeights.Bold;
                    firstString = false;
                }
                text.SetBinding(TextBlock.TextProperty, new Binding
                {
                    Source = target,
                    Path = new PropertyPath("IdentifierName")
                });
                // If TargetCategoryImage gives no Source for this target, the icon is left out and
                // the name gets no left margin.
                if (image.Source != null)
                {
                    text.Margin = new Thickness(2, 0, 0, 0);
                }

                panel.Children.Insert(0, text);
                if (image.Source != null)
                {
                    panel.Children.Insert(0, image);
                }

                target = target.Parent;
            }

            Content = panel;
        }
    }
}
