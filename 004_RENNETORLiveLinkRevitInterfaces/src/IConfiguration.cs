/*
 * Declares a named, selectable configuration with a read-only Id that wraps one
 * ConfigurationSettings instance.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public interface IConfiguration
    {
        ConfigurationSettings Settings { get; set; }

        string Id { get; }

        string Name { get; set; }

        bool Selected { get; set; }
    }
}
