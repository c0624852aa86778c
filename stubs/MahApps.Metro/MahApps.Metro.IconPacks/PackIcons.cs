// Stand-in for MahApps.Metro.IconPacks, which NuGet does not serve here: the icon kinds the project
// names and the icon controls it creates. An icon is looks only, so a control holds its Kind and
// draws nothing.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.IconPacks
{
    public enum PackIconModernKind { AdobeDreamweaver, DevicesPower3, DiskDownload, Reset, Save }

    public enum PackIconMaterialKind { FileExport }

    public enum PackIconOcticonsKind { }

    public enum PackIconFontAwesomeKind { }

    /// <summary>
    /// An icon control of one pack: its Kind is a dependency property, so XAML and bindings set it.
    /// </summary>
    public class PackIconBase<TKind> : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(TKind), typeof(PackIconBase<TKind>), new PropertyMetadata(default(TKind)));

        public TKind Kind
        {
            get => (TKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }

    public class PackIconModern : PackIconBase<PackIconModernKind> { }

    public class PackIconMaterial : PackIconBase<PackIconMaterialKind> { }

    public class PackIconOcticons : PackIconBase<PackIconOcticonsKind> { }

    public class PackIconFontAwesome : PackIconBase<PackIconFontAwesomeKind> { }
}
