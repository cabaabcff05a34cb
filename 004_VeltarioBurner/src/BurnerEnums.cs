/*
 * Defines three log severity levels: INFO 0, WARNING 1, ERROR 2.
 */
namespace Veltario.Burner
{
    internal class BurnerEnums
    {
        public enum LOG_MSG_TYPE
        {
            INFO = 0,
            WARNING = 1,
            ERROR = 2
        };
    }
}
