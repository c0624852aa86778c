/*
 * Base control shared by every Aj71 entry row: it holds the common bindable data (index, receive
 * time, raw bytes, type, device index, counter, brush, time gap), column widths for the layout,
 * and an optional parameter-info value whose visibility follows it. Its constructor sets default
 * widths, margin and a logger. The derived rows then run their own InitializeComponent and
 * override brush and margin afterwards, so their values win. Subclasses that decode a read address
 * call GetParamName and GetParamType, which look the address up in the device parameter list
 * fetched from Config on each call. They store the result in ElementParamInfo, whose change
 * callback shows or collapses the info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    using Configuration;
    using log4net;

    /// <summary>
    /// Not partial and has no InitializeComponent, so its visual content comes from each subclass's
    /// own XAML part.
    /// </summary>
    public class ListElementAj71Base : UserControl
    {
        static readonly Type ThisType = typeof(ListElementAj71Base);

        public static readonly DependencyProperty ElementIndexProperty
            = DependencyProperty.Register("ElementIndex",
                                          typeof(UInt32),
                                          ThisType);
        public UInt32 ElementIndex
        {
            get { return (UInt32)GetValue(ElementIndexProperty); }
            set { SetValue(ElementIndexProperty, value); }
        }

        
        public static readonly DependencyProperty ElementDateTimeDataInProperty
            = DependencyProperty.Register("ElementDateTimeDataIn",
                                          typeof(DateTime),
                                          ThisType);
        public DateTime ElementDateTimeDataIn
        {
            get { return (DateTime)GetValue(ElementDateTimeDataInProperty); }
            set { SetValue(ElementDateTimeDataInProperty, value); }
        }

        
        public static readonly DependencyProperty ElementValueProperty
            = DependencyProperty.Register("ElementValue",
                                          typeof(List<Byte>),
                                          ThisType);
        public List<Byte> ElementValue
        {
            get { return (List<Byte>)GetValue(ElementValueProperty); }
            set { SetValue(ElementValueProperty, value); }
        }
        
        public static readonly DependencyProperty ElementValueLengthProperty
            = DependencyProperty.Register("ElementValueLength",
                                          typeof(Byte),
                                          ThisType);
        public Byte ElementValueLength
        {
            get { return (Byte)GetValue(ElementValueLengthProperty); }
            set { SetValue(ElementValueLengthProperty, value); }
        }

        public static readonly DependencyProperty ElementTypeProperty
            = DependencyProperty.Register("ElementType",
                                          typeof(Object),
                                          ThisType);
        /// <summary>
        /// ElementType is Object here, unlike the byte on ListElement, so each row type may store
        /// any value, or null.
        /// </summary>
        public Object ElementType
        {
            get { return GetValue(ElementTypeProperty); }
            set { SetValue(ElementTypeProperty, value); }
        }

        public static readonly DependencyProperty ElementDeviceIndexProperty
            = DependencyProperty.Register("ElementDeviceIndex",
                                          typeof(Byte?),
                                          ThisType);
        /// <summary>
        /// Nullable so a row can carry no device index at all; the default is null.
        /// </summary>
        public Byte? ElementDeviceIndex
        {
            get { return (Byte?)GetValue(ElementDeviceIndexProperty); }
            set { SetValue(ElementDeviceIndexProperty, value); }
        }
        
        public static readonly DependencyProperty ElementBrushProperty 
            = DependencyProperty.Register("ElementBrush", 
                                          typeof(SolidColorBrush), 
                                          ThisType);
        public SolidColorBrush ElementBrush
        {
            get { return (SolidColorBrush)GetValue(ElementBrushProperty); }
            set { SetValue(ElementBrushProperty, value); }
        }

        public static readonly DependencyProperty ElementTimeDiffToPrevProperty
            = DependencyProperty.Register("ElementTimeDiffToPrev",
                                          typeof(Object),
                                          ThisType);
        public Object ElementTimeDiffToPrev
        {
            get { return GetValue(ElementTimeDiffToPrevProperty); }
            set { SetValue(ElementTimeDiffToPrevProperty, value); }
        }

        public static readonly DependencyProperty ElementCounterProperty
            = DependencyProperty.Register("ElementCounter",
                                          typeof(Byte),
                                          ThisType);
        public Byte ElementCounter
        {
            get { return (Byte)GetValue(ElementCounterProperty); }
            set { SetValue(ElementCounterProperty, value); }
        }



        /// <summary>
        /// Defaults come from the constructor (150 and 450), not from metadata, whose default would
        /// be 0.
        /// </summary>
        public static readonly DependencyProperty WidthColumn0Property
        = DependencyProperty.Register("WidthColumn0",
                                      typeof(Double),
                                      ThisType);
        public Double WidthColumn0
        {
            get { return (Double)GetValue(WidthColumn0Property); }
            set { SetValue(WidthColumn0Property, value); }
        }


        public static readonly DependencyProperty WidthColumn1Property
            = DependencyProperty.Register("WidthColumn1",
                                          typeof(Double),
                                          ThisType);
        public Double WidthColumn1
        {
            get { return (Double)GetValue(WidthColumn1Property); }
            set { SetValue(WidthColumn1Property, value); }
        }



        /// <summary>
        /// Set to the parameter name or type by the read rows; the metadata callback keeps
        /// ElementParamInfoVisibility in step with it whenever the value changes.
        /// </summary>
        public static readonly DependencyProperty ElementParamInfoProperty
            = DependencyProperty.Register("ElementParamInfo",
                                          typeof(Object),
                                          ThisType,
                                          new PropertyMetadata(OnElementParamInfoChanged));
        public Object ElementParamInfo
        {
            get { return GetValue(ElementParamInfoProperty); }
            set { SetValue(ElementParamInfoProperty, value); }
        }
        
        /// <summary>
        /// WPF runs this only when the value actually changes. Only null collapses the info; any
        /// other object, an empty string included, makes it visible. Example: setting "Pressure"
        /// gives Visible, and setting null afterwards gives Collapsed.
        /// </summary>
        private static void OnElementParamInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ListElementAj71Base)d;
            c.ElementParamInfoVisibility = c.ElementParamInfo != null ? Visibility.Visible
                                                                      : Visibility.Collapsed;
        }

        /// <summary>
        /// Registered without a default, so WPF falls back to default(Visibility), which is
        /// Visible; the constructor sets Collapsed to hide the info until a value arrives.
        /// </summary>
        public static readonly DependencyProperty ElementParamInfoVisibilityProperty
            = DependencyProperty.Register("ElementParamInfoVisibility",
                                          typeof(Visibility),
                                          ThisType);
        public Visibility ElementParamInfoVisibility
        {
            get { return (Visibility)GetValue(ElementParamInfoVisibilityProperty); }
            set { SetValue(ElementParamInfoVisibilityProperty, value); }
        }


        /// <summary>
        /// One of five data field widths, each set to 80 by the constructor rather than by
        /// metadata.
        /// </summary>
        public static readonly DependencyProperty WidthColumnDataField0Property
            = DependencyProperty.Register("WidthColumnDataField0",
                                          typeof(Double),
                                          ThisType);
        public Double WidthColumnDataField0
        {
            get { return (Double)GetValue(WidthColumnDataField0Property); }
            set { SetValue(WidthColumnDataField0Property, value); }
        }
        
        public static readonly DependencyProperty WidthColumnDataField1Property
            = DependencyProperty.Register("WidthColumnDataField1",
                                          typeof(Double),
                                          ThisType);
        public Double WidthColumnDataField1
        {
            get { return (Double)GetValue(WidthColumnDataField1Property); }
            set { SetValue(WidthColumnDataField1Property, value); }
        }
        
        public static readonly DependencyProperty WidthColumnDataField2Property
            = DependencyProperty.Register("WidthColumnDataField2",
                                          typeof(Double),
                                          ThisType);
        public Double WidthColumnDataField2
        {
            get { return (Double)GetValue(WidthColumnDataField2Property); }
            set { SetValue(WidthColumnDataField2Property, value); }
        }
        
        public static readonly DependencyProperty WidthColumnDataField3Property
            = DependencyProperty.Register("WidthColumnDataField3",
                                          typeof(Double),
                                          ThisType);
        public Double WidthColumnDataField3
        {
            get { return (Double)GetValue(WidthColumnDataField3Property); }
            set { SetValue(WidthColumnDataField3Property, value); }
        }
        
        public static readonly DependencyProperty WidthColumnDataField4Property
            = DependencyProperty.Register("WidthColumnDataField4",
                                          typeof(Double),
                                          ThisType);
        public Double WidthColumnDataField4
        {
            get { return (Double)GetValue(WidthColumnDataField4Property); }
            set { SetValue(WidthColumnDataField4Property, value); }
        }




        /// <summary>
        /// Returns the ParamName of the single entry in the configured device parameter list whose
        /// AJ71_Index equals address, skipping null entries. If the list is missing from Config, it
        /// logs an error and returns null. Zero matches, or two or more, also return null, so an
        /// address shared by several parameters yields no name. Example: entries with indices 4, 5
        /// and 5 give null for 5 and the matching name for 4.
        /// </summary>
        protected String GetParamName(int address)
        {
            String ret = null;

            var dps = Config.Get(Config.Key.PlvcDeviceParameters) as Devices.Plvc.Parameters.DeviceParameters;
            if (dps == null)
            {
                Log.Error("Config.Get(Config.Key.PlvcDeviceParameters) as Devices.Plvc.Parameters.DeviceParameters == null {A0F8D03E-7A91-48A9-BA70-EE6D009515AF}");
            }
            else
            {
                var query = dps.Where(p => p != null && p.AJ71_Index == address);
                if (query.Count() == 1)
                {
                    ret = query.First().ParamName;
                }
            }

            return ret;
        }


        /// <summary>
        /// Matches the same entries as GetParamName but collects their ParamType values and removes
        /// duplicates, so an address shared by several parameters still yields a type when they all
        /// agree. Example: two entries at index 5, both of type X, give X; types X and Y give null;
        /// no entry gives null. A missing parameter list is logged and yields null.
        /// </summary>
        protected String GetParamType(int address)
        {
            String ret = null;

            var dps = Config.Get(Config.Key.PlvcDeviceParameters) as Devices.Plvc.Parameters.DeviceParameters;
            if (dps == null)
            {
                Log.Error("Config.Get(Config.Key.PlvcDeviceParameters) as Devices.Plvc.Parameters.DeviceParameters == null {A0F8D03E-7A91-48A9-BA70-EE6D009515AF}");
            }
            else
            {
                var query = dps.Where(p => p != null && p.AJ71_Index == address)
                               .Select(p => p.ParamType)
                               .Distinct()
                               .ToList();
                if (query.Count == 1)
                {
                    ret = query.First();
                }
            }

            return ret;
        }




        /// <summary>
        /// Assigned in the constructor from GetType(), so the logger is named after the concrete
        /// row class, not this base.
        /// </summary>
        protected readonly ILog Log;

        /// <summary>
        /// Runs before each subclass constructor body, so the margin set here is only a default
        /// that most rows replace after their InitializeComponent; ListElementAj71NotProcessed
        /// keeps it.
        /// </summary>
        public ListElementAj71Base() : base()
        {
            Margin = new System.Windows.Thickness(0, 2, 0, 2);

            WidthColumn0 = 150;
            WidthColumn1 = 450;

            WidthColumnDataField0 = 80;
            WidthColumnDataField1 = 80;
            WidthColumnDataField2 = 80;
            WidthColumnDataField3 = 80;
            WidthColumnDataField4 = 80;

            Log = LogManager.GetLogger(GetType());

            // Needed because the visibility property defaults to Visible; without this line it
            // would read Visible while ElementParamInfo is still null.
            ElementParamInfoVisibility = Visibility.Collapsed;
        }


    }
}
