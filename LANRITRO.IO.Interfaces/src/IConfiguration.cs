/*
 * Declares a settable string identifier that the configuration contracts inherit.
 */
namespace LANRITRO.IO.Interfaces
{
  public interface IConfiguration
  {
    string Id { get; set; }
  }
}
