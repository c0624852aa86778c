/*
 * Keeps a 16-color ANSI palette as eight normal and eight bold colors, filled together from a
 * named scheme whenever Style is assigned; the constructor assigns Default, so a new instance
 * never starts with empty slots. Each color property reads or writes one fixed array slot, and
 * every setter then sets Style to Custom, which writes nothing, so the single edit survives while
 * Style reports Custom. GetColor and GetBoldColor turn the nested Color enum into those properties
 * and return a caller-supplied fallback when the value has no slot.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Briderix.Emulation
{
	/// <summary>
	/// Holds the current ANSI color scheme
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), Serializable]
	public class AnsiColor
	{
		// the internal ansi colors are 190 not 255 (255 is the brightness intensifier)
		internal const int ColorIntensity = 190;

		/// <summary>
		/// Normal colors by slot: 0 black, 1 red, 2 blue, 3 yellow, 4 green, 5 magenta, 6 cyan, 7
		/// white, as the properties read them; code indexing this array directly must use this
		/// order.
		/// </summary>
		System.Drawing.Color[] _colors = new System.Drawing.Color[8];
		/// <summary>
		/// Bold colors in the same slot order as _colors, read through the bold properties and
		/// GetBoldColor.
		/// </summary>
		System.Drawing.Color[] _boldColors = new System.Drawing.Color[8];
		
		/// <summary>
		/// Backing value for Style; any color setter turns it to Custom, even when the new color
		/// equals the one already stored.
		/// </summary>
		AnsiStyle schemeUsed;

		internal AnsiColor()
		{
			// Runs the Style setter so both arrays get the Default palette; before this every slot
			// holds Color.Empty.
			Style = AnsiStyle.Default;
		}

		/// <summary>
		/// Gets the color associated with the given ansi color
		/// </summary>
		internal System.Drawing.Color GetColor(Color ansiColor, System.Drawing.Color alt)
		{
			// Cases go through the named properties instead of indexing _colors because the enum
			// values are not slot numbers (Cyan is 3 in the enum but slot 6 here). Empty and any
			// undefined value return alt unchanged, so GetColor(Color.Empty, fg) yields fg.
			switch(ansiColor)
			{
				case Color.Black:
					return Black;
				case Color.Blue:
					return Blue;
				case Color.Cyan:
					return Cyan;
				case Color.Green:
					return Green;
				case Color.Magenta:
					return Magenta;
				case Color.Red:
					return Red;
				case Color.White:
					return White;
				case Color.Yellow:
					return Yellow;
				default:
					return alt;
			}
		}

		/// <summary>
		/// Gets the light color associated with the given ansi color
		/// </summary>
		/// <param name="ansiColor"></param>
		/// <param name="alt"></param>
		/// <returns></returns>
		internal System.Drawing.Color GetBoldColor(Color ansiColor, System.Drawing.Color alt)
		{
			// Same mapping as GetColor but through the bold properties: Color.Red gives slot 1 of
			// _boldColors, which the Default scheme fills with System.Drawing.Color.Red, while
			// Empty again yields alt.
			switch (ansiColor)
			{
				case Color.Black:
					return BlackBold;
				case Color.Blue:
					return BlueBold;
				case Color.Cyan:
					return CyanBold;
				case Color.Green:
					return GreenBold;
				case Color.Magenta:
					return MagentaBold;
				case Color.Red:
					return RedBold;
				case Color.White:
					return WhiteBold;
				case Color.Yellow:
					return YellowBold;
				default:
					return alt;
			}
		}
		
		/// <summary>
		/// A PropertyGrid groups by Category, shows Description as help, and compares the value
		/// with DefaultValue to decide whether it is shown as changed and whether the designer
		/// serializes it. Every DefaultValue in this class matches what the Default scheme writes
		/// to the same slot, so edit the two together.
		/// </summary>
		[
			Description("Specifies the color to use for ANSI black."),
			DefaultValue(typeof(System.Drawing.Color), "Black"),
			Category("Appearance")
		]
		public System.Drawing.Color Black
		{
			get { return _colors[0]; }
			// The slot is written before Style changes; Custom has no case in the Style setter, so
			// the new color is kept, but assigning a named scheme later overwrites it.
			set { _colors[0] = value; Style = AnsiStyle.Custom; }
		}

		/// <summary>
		/// Slot 0 of _boldColors; Default and Vga write FromArgb(0x55, 0x55, 0x55) here, the dark
		/// gray this DefaultValue names.
		/// </summary>
		[
			DefaultValue(typeof(System.Drawing.Color), "0x555555"),
			Description("Specifies the color to use for ANSI light black."),
			Category("Appearance")
		]
		public System.Drawing.Color BlackBold
		{
			get { return _boldColors[0]; }
			set { _boldColors[0] = value; Style = AnsiStyle.Custom; }
		}

		/// <summary>
		/// Slot 2 of _colors; 0x0000BE is 190 in the blue channel, which the Default scheme takes
		/// from ColorIntensity.
		/// </summary>
		[
			DefaultValue(typeof(System.Drawing.Color), "0x0000BE"),
			Category("Appearance"),
			Description("Specifies the color to use for ANSI blue.")
		]
		public System.Drawing.Color Blue
		{
			get { return _colors[2]; }
			set { _colors[2] = value; Style = AnsiStyle.Custom; }
		}

		[
			Category("Appearance"),
			Description("Specifies the color to use for ANSI bright blue."),
			DefaultValue(typeof(System.Drawing.Color), "Blue")
		]
		public System.Drawing.Color BlueBold
		{
			get { return _boldColors[2]; }
			set { _boldColors[2] = value; Style = AnsiStyle.Custom; }
		}

		[
			Category("Appearance"),
			Description("Specifies the color to use for ANSI cyan."),
			DefaultValue(typeof(System.Drawing.Color), "0x00BEBE")
		]
		public System.Drawing.Color Cyan
		{
			get { return _colors[6]; }
			set { _colors[6] = value; Style = AnsiStyle.Custom; }
		}

		[
			Category("Appearance"),
			Description("Specifies the color to use for ANSI bright cyan."),
			DefaultValue(typeof(System.Drawing.Color), "Cyan")
		]
		public System.Drawing.Color CyanBold
		{
			get { return _boldColors[6]; }
			set { _boldColors[6] = value; Style = AnsiStyle.Custom; }
		}

		/// <summary>
		/// Slot 4; Default builds FromArgb(0, 190, 0), hex 00BE00.
		/// </summary>
		[
			DefaultValue(typeof(System.Drawing.Color), "0x00BE00"),
			Category("Appearance"),
			Description("Specifies the color to use for ANSI green.")
		]
		public System.Drawing.Color Green
		{
			get { return _colors[4]; }
			set { _colors[4] = value; Style = AnsiStyle.Custom; }
		}

		/// <summary>
		/// Default writes System.Drawing.Color.Lime here, which is (0, 255, 0); the named color
		/// Green would be the darker (0, 128, 0).
		/// </summary>
		[
			DefaultValue(typeof(System.Drawing.Color), "Lime"),
			Category("Appearance"),
			Description("Specifies the color to use for ANSI bright green.")
		]
		public System.Drawing.Color GreenBold
		{
			get { return _boldColors[4]; }
			set { _boldColors[4] = value; Style = AnsiStyle.Custom; }
		}

		[
			DefaultValue(typeof(System.Drawing.Color), "0xBE00BE"),
			Category("Appearance"),
			Description("Specifies the color to use for ANSI magenta.")
		]
		public System.Drawing.Color Magenta
		{
			get { return _colors[5]; }
			set { _colors[5] = value; Style = AnsiStyle.Custom; }
		}

		[
			Category("Appearance"),
			DefaultValue(typeof(System.Drawing.Color), "Magenta"),
			Description("Specifies the color to use for ANSI bright magenta.")
		]
		public System.Drawing.Color MagentaBold
		{
			get { return _boldColors[5]; }
			set { _boldColors[5] = value; Style = AnsiStyle.Custom; }
		}

		[
			Category("Appearance"),
			Description("Specifies the color to use for ANSI red."),
			DefaultValue(typeof(System.Drawing.Color), "0xBE0000")
		]
		public System.Drawing.Color Red
		{
			get { return _colors[1]; }
			set { _colors[1] = value; Style = AnsiStyle.Custom; }
		}

		[
			Description("Specifies the color to use for ANSI bright red."),
			DefaultValue(typeof(System.Drawing.Color), "Red"),
			Category("Appearance")
		]
		public System.Drawing.Color RedBold
		{
			get { return _boldColors[1]; }
			set { _boldColors[1] = value; Style = AnsiStyle.Custom; }
		}

		/// <summary>
		/// Slot 7; Default uses 0xE5 (229) per channel here instead of ColorIntensity.
		/// </summary>
		[
			Category("Appearance"),
			Description("Specifies the color to use for ANSI white."),
			DefaultValue(typeof(System.Drawing.Color), "0xE5E5E5")
		]
		public System.Drawing.Color White
		{
			get { return _colors[7]; }
			set { _colors[7] = value; Style = AnsiStyle.Custom; }
		}

		[
			Description("Specifies the color to use for ANSI bright white."),
			DefaultValue(typeof(System.Drawing.Color), "White"),
			Category("Appearance")
		]
		public System.Drawing.Color WhiteBold
		{
			get { return _boldColors[7]; }
			set { _boldColors[7] = value; Style = AnsiStyle.Custom; }
		}

		/// <summary>
		/// Slot 3; the Vga scheme stores (170, 85, 0) here, a brown rather than an equal red and
		/// green mix.
		/// </summary>
		[
			Category("Appearance"),
			Description("Specifies the color to use for ANSI yellow/brown."),
			DefaultValue(typeof(System.Drawing.Color), "0xBEBE00")
		]
		public System.Drawing.Color Yellow
		{
			get { return _colors[3]; }
			set { _colors[3] = value; Style = AnsiStyle.Custom; }
		}

		[
			Category("Appearance"),
			Description("Specifies the color to use for ANSI bright yellow/brown."),
			DefaultValue(typeof(System.Drawing.Color), "Yellow")
		]
		public System.Drawing.Color YellowBold
		{
			get { return _boldColors[3]; }
			set { _boldColors[3] = value; Style = AnsiStyle.Custom; }
		}

		/// <summary>
		/// ANSI color scheme 
		/// </summary>
		[
			Description("ANSI color scheme used by the display. May be customized or based on other popular applications."),
			Category("Appearance"),
			DefaultValue(typeof(AnsiStyle), "Default")
		]
		public AnsiStyle Style
		{
			get { return schemeUsed; }
			set
			{
				schemeUsed = value; // update member variable
				// Every named scheme writes all sixteen slots, discarding earlier per-color edits;
				// Custom has no case, which is what lets the color setters switch to Custom
				// without losing their value. The field is set before the switch, so Style reads
				// back the new value even for Custom.
				switch(schemeUsed)
				{
					case AnsiStyle.Default:

						// default
						_colors[0] = System.Drawing.Color.Black;
						// ColorIntensity is 190, so red becomes (190, 0, 0), hex BE0000, matching
						// the Red property's DefaultValue.
						_colors[1] = System.Drawing.Color.FromArgb(ColorIntensity, 0, 0);
						_colors[4] = System.Drawing.Color.FromArgb(0, ColorIntensity, 0);
						_colors[3] = System.Drawing.Color.FromArgb(ColorIntensity, ColorIntensity, 0);
						_colors[2] = System.Drawing.Color.FromArgb(0, 0, ColorIntensity);
						_colors[5] = System.Drawing.Color.FromArgb(ColorIntensity, 0, ColorIntensity);
						_colors[6] = System.Drawing.Color.FromArgb(0, ColorIntensity, ColorIntensity);
						_colors[7] = System.Drawing.Color.FromArgb(0xe5, 0xe5, 0xe5);
						_boldColors[0] = System.Drawing.Color.FromArgb(0x55, 0x55, 0x55);
						_boldColors[1] = System.Drawing.Color.Red;
						_boldColors[4] = System.Drawing.Color.Lime;
						_boldColors[3] = System.Drawing.Color.Yellow;
						_boldColors[2] = System.Drawing.Color.Blue;
						_boldColors[5] = System.Drawing.Color.Magenta;
						_boldColors[6] = System.Drawing.Color.Cyan;
						_boldColors[7] = System.Drawing.Color.White;
				
						break;

					// Normal channels sit at 170; bold ones reach 255 and lift the zero channels
					// to 85, so red (170, 0, 0) becomes (255, 85, 85).
					case AnsiStyle.Vga:

						// standard vga colors
						_colors[0] = System.Drawing.Color.Black;
						_colors[1] = System.Drawing.Color.FromArgb(170, 0, 0);
						_colors[4] = System.Drawing.Color.FromArgb(0, 170, 0);
						_colors[3] = System.Drawing.Color.FromArgb(170, 85, 0);
						_colors[2] = System.Drawing.Color.FromArgb(0, 0, 170);
						_colors[5] = System.Drawing.Color.FromArgb(170, 0, 170);
						_colors[6] = System.Drawing.Color.FromArgb(0, 170, 170);
						_colors[7] = System.Drawing.Color.FromArgb(170, 170, 170);

						_boldColors[0] = System.Drawing.Color.FromArgb(0x55, 0x55, 0x55);
						_boldColors[1] = System.Drawing.Color.FromArgb(255, 85, 85);
						_boldColors[4] = System.Drawing.Color.FromArgb(85, 255, 85);
						_boldColors[3] = System.Drawing.Color.FromArgb(255, 255, 85);
						_boldColors[2] = System.Drawing.Color.FromArgb(85, 85, 255);
						_boldColors[5] = System.Drawing.Color.FromArgb(255, 85, 255);
						_boldColors[6] = System.Drawing.Color.FromArgb(85, 255, 255);
						_boldColors[7] = System.Drawing.Color.White;
				
						break;

					// Normal colors use 0x80 per channel and white 0xC0; bold raises the same
					// channels to 0xFF, with bold black at 0x80 gray.
					case AnsiStyle.Microsoft:

						_colors[0] = System.Drawing.Color.Black;
						_colors[1] = System.Drawing.Color.FromArgb(0x80, 0x00, 0x00);			// 800000
						_colors[4] = System.Drawing.Color.FromArgb(0x00, 0x80, 0x00);			// 008000
						_colors[3] = System.Drawing.Color.FromArgb(0x80, 0x80, 0x00);			// 808000
						_colors[2] = System.Drawing.Color.FromArgb(0x00, 0x00, 0x80);			// 000080
						_colors[5] = System.Drawing.Color.FromArgb(0x80, 0x00, 0x80);			// 800080
						_colors[6] = System.Drawing.Color.FromArgb(0x00, 0x80, 0x80);			// 008080
						_colors[7] = System.Drawing.Color.FromArgb(0xc0, 0xc0, 0xc0);			// c0c0c0
						_boldColors[0] = System.Drawing.Color.FromArgb(0x80, 0x80, 0x80);		// 808080
						_boldColors[1] = System.Drawing.Color.FromArgb(0xff, 0x00, 0x00);		// ff0000
						_boldColors[4] = System.Drawing.Color.FromArgb(0x00, 0xff, 0x00);		// 00ff00
						_boldColors[3] = System.Drawing.Color.FromArgb(0xff, 0xff, 0x00);		// ffff00
						_boldColors[2] = System.Drawing.Color.FromArgb(0x00, 0x00, 0xff);		// 0000ff
						_boldColors[5] = System.Drawing.Color.FromArgb(0xff, 0x00, 0xff);		// ff00ff
						_boldColors[6] = System.Drawing.Color.FromArgb(0x00, 0xff, 0xff);		// 00ffff
						_boldColors[7] = System.Drawing.Color.White;

						break;

					// Like Vga but with 187 for normal channels; bold blue is (85, 85, 255).
					case AnsiStyle.Putty:

						_colors[0] = System.Drawing.Color.Black;
						_colors[1] = System.Drawing.Color.FromArgb(187, 0, 0);
						_colors[4] = System.Drawing.Color.FromArgb(0, 187, 0);
						_colors[3] = System.Drawing.Color.FromArgb(187, 187, 0);
						_colors[2] = System.Drawing.Color.FromArgb(0, 0, 187);
						_colors[5] = System.Drawing.Color.FromArgb(187, 0, 187);
						_colors[6] = System.Drawing.Color.FromArgb(0, 187, 187);
						_colors[7] = System.Drawing.Color.FromArgb(187, 187, 187);

						_boldColors[0] = System.Drawing.Color.FromArgb(85, 85, 85);
						_boldColors[1] = System.Drawing.Color.FromArgb(255, 85, 85);
						_boldColors[4] = System.Drawing.Color.FromArgb(85, 255, 85);
						_boldColors[3] = System.Drawing.Color.FromArgb(255, 255, 85);
						_boldColors[2] = System.Drawing.Color.FromArgb(85, 85, 255);
						_boldColors[5] = System.Drawing.Color.FromArgb(255, 85, 255);
						_boldColors[6] = System.Drawing.Color.FromArgb(85, 255, 255);
						_boldColors[7] = System.Drawing.Color.White;				

						break;

					// Normal levels differ per color: most use 205, blue 238 and white 229; bold
					// blue is (92, 92, 255) rather than pure blue.
					case AnsiStyle.Xterm:

						_colors[0] = System.Drawing.Color.Black;
						_colors[1] = System.Drawing.Color.FromArgb(205, 0, 0);
						_colors[4] = System.Drawing.Color.FromArgb(0, 205, 0);
						_colors[3] = System.Drawing.Color.FromArgb(205, 205, 0);
						_colors[2] = System.Drawing.Color.FromArgb(0, 0, 238);
						_colors[5] = System.Drawing.Color.FromArgb(205, 0, 205);
						_colors[6] = System.Drawing.Color.FromArgb(0, 205, 205);
						_colors[7] = System.Drawing.Color.FromArgb(229, 229, 229);

						_boldColors[0] = System.Drawing.Color.FromArgb(127, 127, 127);
						_boldColors[1] = System.Drawing.Color.FromArgb(255, 0, 0);
						_boldColors[4] = System.Drawing.Color.FromArgb(0, 255, 0);
						_boldColors[3] = System.Drawing.Color.FromArgb(255, 255, 0);
						_boldColors[2] = System.Drawing.Color.FromArgb(92, 92, 255);
						_boldColors[5] = System.Drawing.Color.FromArgb(255, 0, 255);
						_boldColors[6] = System.Drawing.Color.FromArgb(0, 255, 255);
						_boldColors[7] = System.Drawing.Color.White;				

						break;

					// Normal colors already run at 255 per channel; the bold palette uses lighter
					// tints for green, blue, yellow and cyan, such as (144, 238, 144), while bold
					// red and magenta equal the normal ones.
					case AnsiStyle.Html:
						// HTML 4.0
						_colors[0] = System.Drawing.Color.Black;
						_colors[1] = System.Drawing.Color.FromArgb(255, 0, 0);
						_colors[4] = System.Drawing.Color.FromArgb(0, 255, 0);
						_colors[3] = System.Drawing.Color.FromArgb(255, 255, 0);
						_colors[2] = System.Drawing.Color.FromArgb(0, 0, 255);
						_colors[5] = System.Drawing.Color.FromArgb(255, 0, 255);
						_colors[6] = System.Drawing.Color.FromArgb(0, 255, 255);
						_colors[7] = System.Drawing.Color.FromArgb(255, 255, 255);

						_boldColors[0] = System.Drawing.Color.FromArgb(127, 127, 127);
						_boldColors[1] = System.Drawing.Color.FromArgb(255, 0, 0);
						_boldColors[4] = System.Drawing.Color.FromArgb(144, 238, 144);
						_boldColors[3] = System.Drawing.Color.FromArgb(255, 255, 224);
						_boldColors[2] = System.Drawing.Color.FromArgb(173, 216, 230);
						_boldColors[5] = System.Drawing.Color.FromArgb(255, 0, 255);
						_boldColors[6] = System.Drawing.Color.FromArgb(224, 255, 255);
						_boldColors[7] = System.Drawing.Color.White;

						break;
					
					// Normal green here is (0, 128, 0) rather than a full 255.
					case AnsiStyle.X11:

						_colors[0] = System.Drawing.Color.Black;
						_colors[1] = System.Drawing.Color.FromArgb(255, 0, 0);
						_colors[4] = System.Drawing.Color.FromArgb(0, 128, 0);
						_colors[3] = System.Drawing.Color.FromArgb(255, 255, 0);
						_colors[2] = System.Drawing.Color.FromArgb(0, 0, 255);
						_colors[5] = System.Drawing.Color.FromArgb(255, 0, 255);
						_colors[6] = System.Drawing.Color.FromArgb(0, 255, 255);
						_colors[7] = System.Drawing.Color.FromArgb(255, 255, 255);

						_boldColors[0] = System.Drawing.Color.FromArgb(127, 127, 127);
						_boldColors[1] = System.Drawing.Color.FromArgb(255, 0, 0);
						_boldColors[4] = System.Drawing.Color.FromArgb(144, 238, 144);
						_boldColors[3] = System.Drawing.Color.FromArgb(225, 255, 224);
						_boldColors[2] = System.Drawing.Color.FromArgb(173, 216, 230);
						_boldColors[5] = System.Drawing.Color.FromArgb(255, 0, 255);
						_boldColors[6] = System.Drawing.Color.FromArgb(224, 255, 255);
						_boldColors[7] = System.Drawing.Color.White;

						break;
				}
			}
		}

		/// <summary>
		/// Inside this class the name Color means this enum, not System.Drawing.Color, which is why
		/// the drawing type is written out in full throughout. Empty is 0, so a default-initialized
		/// value reaches the alt fallback in GetColor and GetBoldColor.
		/// </summary>
		internal enum Color
		{
			Empty = 0,
			Black = 1,
			Blue,
			Cyan,
			Green,
			Magenta,
			Red,
			White,
			Yellow
		}

		/// <summary>
		/// Custom is 0 and has no case in the Style setter, so a field of this type left at its
		/// default is Custom, not Default.
		/// </summary>
		public enum AnsiStyle
		{
			Custom,
			Default,
			Vga,
			Microsoft,
			Putty,
			Xterm,
			Html,
			X11
		}
	}
}
