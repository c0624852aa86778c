/*
 * Declares the shared dependency properties that the logo user controls derive from: shadow
 * settings, centre, angles, X, Y and a colour. Each CLR property is a thin wrapper over GetValue
 * and SetValue on its registered field, so XAML, bindings, styles and these wrappers all read and
 * write one value store per instance. Defaults come from each registration's metadata and apply
 * until a value is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.UI.WPF.Logo
{
	/// <summary>
	/// Each property is registered with LogoBase as owner, so every derived logo control inherits
	/// it without registering its own.
	/// </summary>
	public class LogoBase : UserControl
	{
		/// <summary>
		/// ShadowDirection starts at -30, and every other int property here starts at 0.
		/// </summary>
		public static readonly DependencyProperty ShadowDirectionProperty = DependencyProperty.Register("ShadowDirection", typeof(int), typeof(LogoBase), new UIPropertyMetadata(-30));
		/// <summary>
		/// The default must be written as 0.0 because WPF rejects a default whose boxed type
		/// differs from the registered type, so an int 0 would throw when the type is initialised.
		/// </summary>
		public static readonly DependencyProperty ShadowOpacityProperty = DependencyProperty.Register("ShadowOpacity", typeof(double), typeof(LogoBase), new UIPropertyMetadata(0.0));
		public static readonly DependencyProperty ShadowBlurRadiusProperty = DependencyProperty.Register("ShadowBlurRadius", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		public static readonly DependencyProperty ShadowDepthProperty = DependencyProperty.Register("ShadowDepth", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		/// <summary>
		/// ShadowColor defaults to opaque black from Colors.Black.
		/// </summary>
		public static readonly DependencyProperty ShadowColorProperty = DependencyProperty.Register("ShadowColor", typeof(Color), typeof(LogoBase), new UIPropertyMetadata(Colors.Black));
		public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register("CenterX", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register("CenterY", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		public static readonly DependencyProperty AngleXProperty = DependencyProperty.Register("AngleX", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		public static readonly DependencyProperty AngleYProperty = DependencyProperty.Register("AngleY", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		public static readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(int), typeof(LogoBase), new UIPropertyMetadata(0));
		/// <summary>
		/// Built with an object initializer and A set to 255, so alpha is full. The default colour is
		/// fully opaque until the host sets Color.
		/// </summary>
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(LogoBase), new UIPropertyMetadata(
			new Color { A = 255, R = 221, G = 11, B = 47 },
			ColorPropertyChanged));
		public int ShadowDirection
		{
			get
			{
				// The unboxing cast holds because SetValue only accepts values of the registered
				// type, which is int here.
				return (int)GetValue(ShadowDirectionProperty);
			}
			set
			{
				// Bindings, styles and XAML set the value through SetValue directly rather than
				// through this setter, so checks added here would not run for them.
				SetValue(ShadowDirectionProperty, value);
			}
		}
		public double ShadowOpacity
		{
			get
			{
				// The cast is to double, not int, to match the registration, because a mismatched
				// unbox throws InvalidCastException.
				return (double)GetValue(ShadowOpacityProperty);
			}
			set
			{
				SetValue(ShadowOpacityProperty, value);
			}
		}
		public int ShadowBlurRadius
		{
			get
			{
				return (int)GetValue(ShadowBlurRadiusProperty);
			}
			set
			{
				SetValue(ShadowBlurRadiusProperty, value);
			}
		}
		public int ShadowDepth
		{
			get
			{
				return (int)GetValue(ShadowDepthProperty);
			}
			set
			{
				SetValue(ShadowDepthProperty, value);
			}
		}
		public Color ShadowColor
		{
			get
			{
				return (Color)GetValue(ShadowColorProperty);
			}
			set
			{
				SetValue(ShadowColorProperty, value);
			}
		}
		public int CenterX
		{
			get
			{
				return (int)GetValue(CenterXProperty);
			}
			set
			{
				SetValue(CenterXProperty, value);
			}
		}
		public int CenterY
		{
			get
			{
				return (int)GetValue(CenterYProperty);
			}
			set
			{
				SetValue(CenterYProperty, value);
			}
		}
		public int AngleX
		{
			get
			{
				return (int)GetValue(AngleXProperty);
			}
			set
			{
				SetValue(AngleXProperty, value);
			}
		}
		public int AngleY
		{
			get
			{
				return (int)GetValue(AngleYProperty);
			}
			set
			{
				SetValue(AngleYProperty, value);
			}
		}
		public int Angle
		{
			get
			{
				return (int)GetValue(AngleProperty);
			}
			set
			{
				SetValue(AngleProperty, value);
			}
		}
		public int X
		{
			get
			{
				return (int)GetValue(XProperty);
			}
			set
			{
				SetValue(XProperty, value);
			}
		}
		public int Y
		{
			get
			{
				return (int)GetValue(YProperty);
			}
			set
			{
				SetValue(YProperty, value);
			}
		}
		public Color Color
		{
			get
			{
				return (Color)GetValue(ColorProperty);
			}
			set
			{
				SetValue(ColorProperty, value);
			}
		}
		/// <summary>
		/// WPF invokes this after each change of Color's effective value, with e.OldValue and
		/// e.NewValue. Its body does nothing, so the new colour takes effect only through whatever
		/// reads or binds Color.
		/// </summary>
		private static void ColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{ }
	}
}
