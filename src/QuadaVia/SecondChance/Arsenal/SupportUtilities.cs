using System.Globalization;
using System.Threading;

namespace QuadaVia.SecondChance.Arsenal
{
    public static class SupportUtilities
    {
        /// <summary>
        /// Makes culture the culture of the calling thread and of every thread started later.
        /// </summary>
        public static void SetDefaultCulture(CultureInfo culture)
        {
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
