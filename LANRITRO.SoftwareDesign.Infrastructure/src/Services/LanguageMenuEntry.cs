using System.Windows.Input;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services;

/// <summary>Entry of a language menu: choosing it runs Command for Language.</summary>
public record LanguageMenuEntry(object Content, ICommand Command, Flags Flag, Language Language, FontAwesomeEnum Icon) : ISfListItem;
