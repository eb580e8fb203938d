/*
 * Declares an empty class with no fields, properties or methods.
 */
namespace OSFP_XD.Classes
{
    public class LogSettings
    {
    }
}
