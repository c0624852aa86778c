namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
/// <summary>
/// One field setting: ContentName names the view property, ContentValue holds its value.
/// </summary>
public interface IFormConnectionParameter
{
    string ContentName { get; set; } // wie heißt das Feld im View, z.B. Placeholder, BindingPath, LostFocus...
    object ContentValue { get; set; } // der Inhalt des Feldes ContentName
}
