/*
 * Describes a serial port for display; its nullable flags allow an unset state for open status and
 * configuration validity.
 */
namespace LANRITRO.IO.Interfaces.Serial
{
  public interface IPortInfo
  {
    bool? ConfigurationIsOkay { get; set; }

    string DisplayName { get; }

    string FriendlyName { get; set; }

    bool? IsOpen { get; set; }

    string Portname { get; set; }
  } 
}
